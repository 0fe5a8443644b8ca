/*
 * Shows one pending friend request and lets the player answer it. A show notification stores the
 * model and fills in the icon and nickname, showing the state text for sent requests and the
 * confirm button for received ones; sort moves the row to the end. Confirm sends
 * reqRespondAddFriend with 1, while close opens a prompt to cancel a sent request or to reject a
 * received one with 0.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using DG.Tweening;

public class FriendMessageItem : UIViewControllerWithCloseBtn
{
    private FriendMessageModel model;

    /// <summary>
    /// Valid only after a show notification has set model.
    /// </summary>
    private ulong dbid
    {
        get
        {
            return (ulong)model.dbid;
        }
    }
    public Image iconImg;
    public Text nicknameTxt;
    public Text stateTxt;
    public Button confirmBtn;
    public override void UpdateView(Model model, NotifyViewType type)
    {
        if(type == NotifyViewType.show)
        {
            this.model = (FriendMessageModel)model;
            SetSprite(iconImg, this.model.iconStr);
            nicknameTxt.text = this.model.nickName;
            // A type other than sent or received shows neither control.
            stateTxt.gameObject.SetActive(this.model.messageType == FriendMessageType.sent);
            confirmBtn.gameObject.SetActive(this.model.messageType == FriendMessageType.received);
        }
        else if(type == NotifyViewType.sort)
        {
            transform.SetAsLastSibling();
        }
    }

    void OnConfirmClick()
    {
        KBEngine.Account.baseCall.Friends.reqRespondAddFriend(dbid, 1);
    }

    /// <summary>
    /// Both branches act only on confirming; cancelling the prompt does nothing.
    /// </summary>
    void OnCloseClick()
    {
        if(model.messageType == FriendMessageType.sent)
        {
            MonoSingleton<PromptManager>.Instance.Show(string.Format("要取消<color=#458d6d>{0}</color>的好友申请吗?", model.nickName),() =>
            {
                KBEngine.Account.baseCall.Friends.reqCancelAddFriend(dbid);
                UIViewSingleton<ToastManager>.Instance.Show("已取消好友申请",TOAST_TYPE.landscape);
            }, () =>
            {

            });
        }
        else if(model.messageType == FriendMessageType.received)
        {
            MonoSingleton<PromptManager>.Instance.Show(string.Format("要拒绝<color=#458d6d>{0}</color>的好友申请吗?", model.nickName), () =>
            {
                KBEngine.Account.baseCall.Friends.reqRespondAddFriend(dbid, 0);
                UIViewSingleton<ToastManager>.Instance.Show("已成功拒绝该好友申请", TOAST_TYPE.landscape);
            }, () =>
            {

            });
        }
    }

    protected override void OnEnable()
    {
        AddButtonListener(confirmBtn, OnConfirmClick);
        AddButtonListener(closeBtn, OnCloseClick);
    }

    protected override void OnDisable()
    {
        RemoveButtonListener(confirmBtn, OnConfirmClick);
        RemoveButtonListener(closeBtn, OnCloseClick);
    }
}
