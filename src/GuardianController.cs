/*
 * Refreshes the GuardianView. On deletion it runs CharController's teardown and then returns
 * itself to ResMgr's guardianPool.
 */
using UnityEngine;
using CoreFramework;

public class GuardianController : CharController
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<GuardianView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        // Both steps run on the main thread through Loom, so the model is unbound and behaviours
        // are stopped before pooling.
        Loom.QueueOnMainThread(() =>
        {
            Debuger.Log("GuardianModel Delete. CacheToBackend");
            base.OnModelDelete();
            MonoSingleton<ResMgr>.Instance.guardianPool.CacheToBackEnd(this);
        }, 0);
    }
}
