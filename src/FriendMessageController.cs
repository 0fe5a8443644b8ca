/*
 * Refreshes the FriendMessageItem view. On deletion it unbinds, stores its GameObject in
 * UICache.delFriendMessageItemGo, then sends a DeleteFriendMessageItemMsg naming it.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.EventSystems;

public class FriendMessageController : Controller
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<FriendMessageItem>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        UICache.delFriendMessageItemGo = this.gameObject;
        TMessage.Notify(new DeleteFriendMessageItemMsg { go = this.gameObject }, true);
    }
}
