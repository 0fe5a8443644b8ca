using CoreFramework;
using UnityEngine;

public class NoticeController : Controller
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        Loom.QueueOnMainThread(()=>
        ViewInstance<NoticeItem>().UpdateView(model, type)
        , 0);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        this.gameObject.SetActive(false);
    }
}
