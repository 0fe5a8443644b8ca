/*
 * Pops up a small use/give menu for one item, placed near a world point and hidden again by a
 * HideItemMenuMsg. ShowItemMenuMsg stores the item model and positions the menu, and both button
 * handlers read that stored model, so Show must run before either button is used. Use asks for
 * confirmation and then requests use of one unit; Give records the item's uuid in UICache and
 * opens the friend list.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using KBEngine;

public class CertificItemMenuView : UIViewController
{
    public Button UseBtn;
    public Button GiveFriendBtn;
    private ItemModel itemModel;
    /// <summary>
    /// Offset passed along with the world position when converting to canvas space for the menu's
    /// anchored position.
    /// </summary>
    private Vector2 offset = new Vector2(0, 317.1f);

    public RectTransform itemMenuRT
    {
        get
        {
            return this.transform as RectTransform;
        }
    }

    public void Show(ShowItemMenuMsg msg)
    {
        Debuger.Log("FriendItemMenuView.Show()" + msg.model.uuid);
        itemModel = msg.model;
        Vector2 pos = Utils.GetCanvasPosByWorld(msg.worldPos, MonoSingleton<CanvasManager>.Instance.canvas, offset);

        itemMenuRT.anchoredPosition = pos;

        base.Show();
    }

    void GiveBtnClick()
    {
        UICache.IsGiveFriendItemUuid = itemModel.uuid;//物品的唯一标识uuid
        // IsFriendToggle stops the friend list from being requested again while the flag is set,
        // though the uuid is still overwritten on every click.
        if (!UICache.IsFriendToggle)
        {
            UICache.IsFriendToggle = true;
            Account.baseCall.Friends.reqOpenFriendList("farm");
            CoreFramework.TMessage.Notify<ShowFeedPetFriendListViewMsg>();
            TMessage.Notify<ShowFriendListSpinMsg>();
            
        }

    }

    void UseBtnClick()
    {
        // Property is shown divided by 100, so 500 displays as 5; both confirm and cancel close
        // the menu.
        PromptManager.Instance.Show(string.Format("确定使用当前e币兑换券\r\n<color=#FF4B14>（{0}个e币）</color>吗?", itemModel.Property / 100f), () =>
        {
            Account.baseCall.bags.reqUseItem(itemModel.uuid, 1);
            base.Hide();
        },
        () =>
        {
            base.Hide();
        },
        -1f,
        PROMPT_TYPE.landscape
        );

    }

    public void Hide(HideItemMenuMsg msg)
    {
        base.Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(GiveFriendBtn, GiveBtnClick);
        AddButtonListener(UseBtn, UseBtnClick);
        this.AddListener<ShowItemMenuMsg>(Show);
        this.AddListener<HideItemMenuMsg>(Hide);

    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(GiveFriendBtn, GiveBtnClick);
        RemoveButtonListener(UseBtn, UseBtnClick);
        this.RemoveListener<ShowItemMenuMsg>(Show);
        this.RemoveListener<HideItemMenuMsg>(Hide);
    }
}
