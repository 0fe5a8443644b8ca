/*
 * Passes each model change and its NotifyViewType to MyRankView; on deletion it logs and unbinds
 * but leaves this GameObject active.
 */
using UnityEngine;

public class RankMySelfController : CoreFramework.Controller
{
    public RankMySelfController()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<MyRankView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        Debuger.Log("RankController onModelDelete");

        UnBindModel();
    }
}
