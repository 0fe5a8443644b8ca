/*
 * Refreshes the FencePetUIView on changes. On deletion it returns itself to FenceUIManager's
 * petUIControllerPools.
 */
using CoreFramework;
using UnityEngine;

public class FencePetUIController : Controller
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<FencePetUIView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        // Unbinding and pooling run together, in that order, on the main thread through Loom.
        Loom.QueueOnMainThread(() =>
        {
            UnBindModel();
            (MonoSingleton<FenceUIManager>.Instance as FenceUIManager).petUIControllerPools.CacheToBackEnd(this);
        }, 0);
    }

}
