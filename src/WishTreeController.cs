/*
 * Passes each model change and its NotifyViewType to WishTreeItem; on model deletion it logs and
 * unbinds, leaving this GameObject active.
 */
using UnityEngine;

public class WishTreeController : CoreFramework.Controller
{
    public WishTreeController() : base()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<WishTreeItem>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        Debuger.Log("WishTreeController onModelDelete");
        UnBindModel();
    }



}
