/*
 * One row in the feeding screen's friend list: a toggle showing a friend's nickname and icon, plus
 * a stroke marker when CanStroke is 1. Selecting the row either gifts a pending voucher to that
 * friend after a confirmation prompt, or switches the farm screen to that friend's farm. The
 * Toggle and its parent's ToggleGroup are fetched on first use, and the value-changed listener is
 * attached only while the row is enabled.
 */
using CoreFramework;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 喂食宠物好友列表item界面
/// </summary>
public class FeetFriendItemView : UIViewController
{
    public Text txt_name;
    public Image img_Icon;
    public Image img_mo;
    public FriendModel friendModel;
    long dbid;


    Toggle _toggle;

    public Toggle toggle
    {
        get
        {
            if (!_toggle)
            {
                _toggle = GetComponent<Toggle>();
            }

            return _toggle;
        }
    }

    ToggleGroup _toggleGroup;

    public ToggleGroup toggleGroup
    {
        get
        {
            if (_toggleGroup == null)
            {
                _toggleGroup = transform.parent.GetComponent<ToggleGroup>();
            }

            return _toggleGroup;
        }
    }

    public override void UpdateView(Model Info, NotifyViewType type)
    {
        friendModel = (FriendModel) Info;
        if (type == NotifyViewType.reset)
        {
            toggle.isOn = false;
            // Reset clears the selection first, so Show then takes its unselected path.
            Show(toggleGroup, false);
        }
        else if (type == NotifyViewType.update)
        {
            UpdateItem();
        }
        else if (type == NotifyViewType.sort)
        {
            ItemSort();
        }
    }

    public void Show(ToggleGroup toggleGroup, bool isUpdate)
    {
        txt_name.text = friendModel.nickname;
        toggle.group = toggleGroup;
        img_mo.gameObject.SetActive(friendModel.CanStroke == 1);
        string iconStr = friendModel.iconStr;
        SetSprite(img_Icon, iconStr);

        // Updates refresh the name, marker and icon only, and leave the selection alone.
        if (isUpdate)
        {
            return;
        }

        // OnToggled tests toggle.isOn rather than its argument, so neither path acts here. Turning
        // the toggle off fires onValueChanged, whose handler returns at once.
        if (toggle.isOn)
        {
            toggle.isOn =false;
        }
        else
        {
            OnToggled(false);
        }
    }

    void UpdateItem()
    {
        Show(toggleGroup, true);
    }

    void ItemSort()
    {
        transform.SetAsLastSibling();
    }

    void OnToggled(bool isOn)
    {
        if (!toggle.isOn)
        {
            return;
        }

        Debuger.Log("friendModelname=" + friendModel.nickname);
        // isShow comes from the base view and gates the click sound.
        if (isShow)
        {
            GameTool.playBttonMus();
            Debuger.Log("yinyue音乐");
        }


        //赠送兑换券
        if (UICache.IsGiveFriendItemUuid != 0)
        {
            // Property is divided by 100 for display, so 250 shows as 2.5. A pending gift uuid
            // takes priority: the method returns after the prompt, confirmed or not, and no farm
            // visit happens.
            float valuefloat = ItemModel.UUIdToItemModle(UICache.IsGiveFriendItemUuid).Property / 100f;
            MonoSingleton<PromptManager>.Instance.Show(
                string.Format("确定赠送当前e币兑换券\r\n<color=#FF4B14>（{0}个e币）</color>给好友<color=#FF4B14>{1}</color>吗?", valuefloat,
                    friendModel.nickname), () =>
                {
                    Debuger.Log(string.Format("赠送给{0},当前兑换券Uid={1}", friendModel.nickname, UICache.IsGiveFriendItemUuid));
                    KBEngine.Account.baseCall.bags.reqGivingItem((ulong)friendModel.DBId, UICache.IsGiveFriendItemUuid, 1);
                    // The uuid is cleared only on confirm, so after a cancel the gift stays
                    // pending.
                    UICache.IsGiveFriendItemUuid = 0;
                }, () => { });
            return;
        }
        //进他人家
        if (gameObject.activeInHierarchy && !UICache.IsShowFeedPet_Warehouse)
        {
            Debuger.Log("去好友家" + friendModel.nickname);
            GoToFriendFeet();
        }
    }

    //进他人家
    void GoToFriendFeet()
    {
        // Tapping the friend already shown sends nothing. The farm state is switched to friend
        // before InitFeet and the farm request, and FriendDbid is cached for later stroke
        // requests.
        if (UICache.FriendDbid != friendModel.DBId)
        {
            GameService.state.farmState = FarmState.friend;
            GameTool.InitFeet();
            KBEngine.Account.baseCall.Farm.reqAllFarmInfo((ulong)friendModel.DBId);
            UICache.FriendDbid = friendModel.DBId;
            TMessage.Notify<GotoFriendFeetMsg>();
        }
    }

    protected override void OnEnable()
    {
        toggle.onValueChanged.AddListener(OnToggled);
    }

    protected override void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(OnToggled);
    }
}
