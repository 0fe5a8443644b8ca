/*
 * Hands each model change to MyRankView through Loom.QueueOnMainThread, so the view update runs on
 * the main thread; deletion only unbinds the model.
 */
using UnityEngine;

public class RankTotalController : CoreFramework.Controller
{
    public RankTotalController() : base()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        Loom.QueueOnMainThread(() =>
        {
            ViewInstance<MyRankView>().UpdateView(model, type);
        }, 0);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
    }



}
