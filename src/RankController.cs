/*
 * Passes each model change and its NotifyViewType to RankManItem; on model deletion it logs,
 * unbinds the model and deactivates this GameObject.
 */
using UnityEngine;

public class RankController : CoreFramework.Controller
{
    public RankController() : base()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<RankManItem>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        Debuger.Log("RankController onModelDelete");

        UnBindModel();
        gameObject.SetActive(false);
    }
}
