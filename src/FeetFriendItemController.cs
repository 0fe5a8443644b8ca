/*
 * Refreshes the FeetFriendItemView on changes. On deletion it unbinds and sends a DeleteFriendMsg
 * carrying its GameObject, and it does not touch the object itself.
 */
using CoreFramework;
using UnityEngine;    

public class FeetFriendItemController : Controller {

    protected override void OnModelChanged(NotifyViewType type) {
        ViewInstance<FeetFriendItemView>().UpdateView(model, type);
    }

    protected override void OnModelDelete() {

        UnBindModel();

        TMessage.Notify(new DeleteFriendMsg {go = this.gameObject }, true);
    }

}
