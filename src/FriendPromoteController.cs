/*
 * Refreshes the FriendPromoteItem view. Deletion unbinds the model and sends a
 * DeleteFriendPromoteItemMsg carrying its GameObject, and it caches nothing in UICache.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.EventSystems;

public class FriendPromoteController : Controller
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<FriendPromoteItem>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        TMessage.Notify(new DeleteFriendPromoteItemMsg { go = this.gameObject }, true);
    }

}
