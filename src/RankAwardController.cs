/*
 * Passes each model change and its NotifyViewType to RankManAwardView; on model deletion it logs,
 * unbinds and deactivates this GameObject.
 */
using UnityEngine;

public class RankAwardController : CoreFramework.Controller
{
    public RankAwardController()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<RankManAwardView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        Debuger.Log("RankAwardController onModelDelete");
        UnBindModel();
        gameObject.SetActive(false);
    }
}
