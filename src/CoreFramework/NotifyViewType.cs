/*
 * What a model's change means to the views bound to it. Senders send show for a view's first
 * drawing, and the views that wait for showing, ShowView, afterInit or reset (EggItem, GiveSkinItem,
 * SeedItemView, CommonMsgItem, BuyGuardianView, FeedPlaceView, FencePetUIView, FeetFriendItemView)
 * treat it as that first drawing, and no view tells them apart, so those names are one value.
 * None is a message's "no request".
 */
namespace CoreFramework
{
    public enum NotifyViewType
    {
        None = 0,
        show = 1,
        showing = show,
        ShowView = show,
        afterInit = show,
        reset = show,
        update = 2,
        sort = 3,
        hide = 4,
    }
}
