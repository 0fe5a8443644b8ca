/*
 * Refreshes the LandView. On deletion it queues the unbind on the main thread through Loom and
 * sends a DeleteLandMsg that names this controller.
 */
using CoreFramework;
using UnityEngine;

public class LandController : Controller
{
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<LandView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        var deleted = model; // the pool may hand this controller a new land before the queued unbind runs
        Loom.QueueOnMainThread(()=>
        {
            if (model == deleted) UnBindModel();
        }, 0);
        TMessage.Notify(new DeleteLandMsg { controller = this }, true);
    }

}
