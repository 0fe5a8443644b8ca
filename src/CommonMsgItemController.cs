/*
 * Pushes model changes to the CommonMsgItem view through Loom's main-thread queue, and destroys
 * the GameObject when the model is deleted.
 */
using CoreFramework;
using UnityEngine;

public class CommonMsgItemController : Controller
{
    protected override void OnModelChanged(NotifyViewType type)
    {
        Loom.QueueOnMainThread(()=>
        {
            if (this == null || model == null) return;
            ViewInstance<CommonMsgItem>().UpdateView(model, type);
        }
        , 0);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        GameObject.Destroy(this.gameObject);
    }
}
