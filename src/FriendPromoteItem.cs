/*
 * Shows one suggested player: a show notification stores the model and fills in the icon and
 * nickname, sort moves the row last, and the apply button sends reqAddFriend with the player's
 * dbid and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using DG.Tweening;

public class FriendPromoteItem : UIViewController
{
    private FriendPromoteModel model;
    /// <summary>
    /// Casts the model's dbid for the server call; model is set only by a show notification.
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
    public Button applyBtn;
    public override void UpdateView(Model model, NotifyViewType type)
    {
        if(type == NotifyViewType.show)
        {
            this.model = (FriendPromoteModel)model;
            SetSprite(iconImg, this.model.iconStr);
            nicknameTxt.text = this.model.nickName;
        }
        else if(type == NotifyViewType.sort)
        {
            transform.SetAsLastSibling();
        }
    }

    void OnApplyClick()
    {
        KBEngine.Account.baseCall.Friends.reqAddFriend(dbid, 1);
    }

    protected override void OnEnable()
    {
        AddButtonListener(applyBtn, OnApplyClick);
    }

    protected override void OnDisable()
    {
        RemoveButtonListener(applyBtn, OnApplyClick);
    }
}
