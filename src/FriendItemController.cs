/*
 * Refreshes the FriendItemView. On deletion it unbinds, records its GameObject in
 * UICache.delFriendItemGo, then sends a DeleteFriendMsg naming it.
 */
using UnityEngine;
using CoreFramework;
using UnityEngine.EventSystems;

public class FriendItemController : Controller
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<FriendItemView>().UpdateView(model,type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        UICache.delFriendItemGo = this.gameObject;
        TMessage.Notify(new DeleteFriendMsg { go = this.gameObject }, true);
    }
   
}
