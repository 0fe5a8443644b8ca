/*
 * Renders one friend row and reacts to selecting it. Model notifications reach UpdateView: show
 * rebuilds the row and resets its toggle, update rebuilds it while keeping the selection, and sort
 * moves it to the end. What the row shows depends on whether the farm is the player's own, the
 * guardian purchase, the friend's invited and Online flags, and UICache.isGiveFruit. Turning the
 * toggle on either opens the give view in give-fruit mode, or recenters the list and asks for the
 * action menu or the skin-gift view. Hide is overridden to ask about deleting the friend.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;
using CoreFramework;

public class FriendItemView : UIViewControllerWithCloseBtn
{
    public FriendModel friendModel;
    public Image icon;
    public Image lightImg;
    public Text nicknameText;
    public Text BtnText1, BtnText2;
    public Button selfBtn;
    public Button inviteShakeBtn;
    public GameObject invitedSign;
    public GameObject itemMenuAnchor;
    public GameObject canStoleObj; //能否被偷标记打开关闭
    Toggle _toggle;
    string butHui = "TY_Button_hy01";
    string butGreen = "Button_little_green";

    FarmState farmState => GameService.state.farmState;
    /// <summary>
    /// Reads the self or the friend guardian model depending on the current farm state.
    /// </summary>
    bool hasGuardian
    {
        get
        {
            if (GameService.state.farmState == FarmState.self)
                return GuardianManager.selfModel.hasBought;
            else
                return GuardianManager.friendModel.hasBought;
        }
    }

    public override void UpdateView(CoreFramework.Model Info, NotifyViewType type)
    {
        friendModel = (FriendModel)Info;
        if (type == NotifyViewType.show)
        {
            // Joins the parent's ToggleGroup, so only one row under that parent can be on at once.
            Show(friendModel, transform.parent.GetComponent<ToggleGroup>(), false);
        }
        else if (type == NotifyViewType.update)
        {
            UpdateItem(friendModel);
        }
        else if (type == NotifyViewType.sort)
        {
            ItemSort();
        }
    }

    void ItemSort()
    {
        // Moving each row to the last sibling in turn rebuilds the order in which sort
        // notifications arrive.
        transform.SetAsLastSibling();
    }

    void UpdateItem(FriendModel info)
    {
        Show(info, transform.parent.GetComponent<ToggleGroup>(), true);
    }

    public void Show(FriendModel info, ToggleGroup toggleGroup, bool isUpdate)
    {
        friendModel = info;
        toggle.group = toggleGroup;
        nicknameText.text = info.nickname;

        var iconSpritePath = friendModel.iconStr;
        SetSprite(this.icon, iconSpritePath);

        var inSelfFarm = farmState == FarmState.self;
        invitedSign.gameObject.SetActive(inSelfFarm && !hasGuardian && info.invited && UICache.isGiveFruit == false);

        // Resets the invite button to its enabled look first, since Show runs again on every
        // update and the checks below only ever disable it.
        Utils.SetFadeEffect(false, inviteShakeBtn.gameObject, null);
        inviteShakeBtn.interactable = true;
        BtnText1.gameObject.SetActive(true);
        BtnText2.gameObject.SetActive(false);
        // This is true when any land model is in TreeState.摇树.
        bool canInviteShaketree = CoreFramework.Model.GetAll<LandModel>().Exists(
               landInfo =>
               {
                   if (landInfo.treeState == TreeState.摇树)
                       return true;
                   return false;
               });

        // Uses selfModel directly; because inSelfFarm is also required, this matches hasGuardian.
        inviteShakeBtn.gameObject.SetActive(inSelfFarm && canInviteShaketree && GuardianManager.selfModel.hasBought == false && info.invited == false && UICache.isGiveFruit == false);
        // For an offline friend (Online == 0) the button stays visible, but it is disabled and
        // shows the second label.
        if (inviteShakeBtn.gameObject.activeSelf && info.Online == 0)
        {
            inviteShakeBtn.interactable = false;
            BtnText1.gameObject.SetActive(false);
            BtnText2.gameObject.SetActive(true);
        }
        canStoleObj.SetActive(friendModel.canStole);

        // Offline rows are faded and get the butHui sprite, except in give-fruit mode, where every
        // row looks online.
        bool isClose = info.Online == 0 && UICache.isGiveFruit == false;
        Utils.SetFadeEffect(isClose, content, MonoSingleton<ResMgr>.Instance.greyMaterial);
        if (isClose == true)
        {
            SetSprite(inviteShakeBtn.image, butHui);

            Shadow _shadow = nicknameText.GetComponent<Outline>();
            _shadow.effectColor = new Color(0.29803923f, 0.30588236f, 0.29803923f, 1f);
        }
        else
        {
            SetSprite(inviteShakeBtn.image, butGreen);
            Shadow _shadow = nicknameText.GetComponent<Outline>();
            _shadow.effectColor = new Color(0.22745098f, 0.047058824f, 0, 1f);
        }


        Show();
        // An update returns here, so the current selection stays untouched.
        if (isUpdate)
            return;

        // Turning an on toggle off fires onValueChanged, which calls OnToggled(false); otherwise
        // it is called directly, so either path clears the highlight once.
        if (toggle.isOn)
        {
            toggle.isOn = false;
        }
        else
        {
            OnToggled(false);
        }
    }

    void OnToggled(bool isOn)
    {

        if (isOn == true)
        {
            // The click sound plays only while isShow is true, so toggles set from code at other
            // times stay silent.
            if (isShow == true)
            {
                GameTool.playBttonMus();
                Debuger.Log("yinyue音乐");
            }                
            lightImg.enabled = true;
        }
        else
        {
            lightImg.enabled = false;
        }

        Debuger.Log("UICache.isGiveFruit=" + UICache.isGiveFruit + isOn);

        // In give-fruit mode a selection opens the give view only if the first fruit item's count
        // is above 0, and it returns either way, so no action menu opens in this mode.
        if (UICache.isGiveFruit == true && isOn)
        {
            Debuger.Log("num="+ItemModel.All.Find(x=>x.itemDesc.itemInfoType == ItemInfoType.fruit).num + "UICache.isFristFrient="+ UICache.isFristFrient);
            if (ItemModel.All.Find(x => x.itemDesc.itemInfoType == ItemInfoType.fruit).num >0)
            {
                TMessage.Notify(new ShowGiveViewMsg()
                {
                    item = UICache.itemModel,
                    friend = friendModel
                });
            }
            return;
        }


        // Selecting the friend whose farm is being visited does nothing further.
        if (farmState == FarmState.visitFriend && friendModel.DBId == UICache.FriendDbid)
        {
            Debuger.Log("toggle visited item");
            return;
        }

        if (isOn)
        {
            // Pulls a row near the right edge back: with x = 11.5 the offset is 1.2, the parent
            // moves left by 1.2, and the row ends at x = 10.3.
            if (transform.rectTransform().position.x > 10.3f && transform.rectTransform().position.x < 12.7f)
            {
                float offset = transform.rectTransform().position.x - 10.3f;
                var pos_wh = transform.parent.position;
                transform.parent.position = new Vector3(transform.parent.position.x - offset, pos_wh.y, pos_wh.z);
               
            }
            // This is the mirror case on the left: x = -7.0 gives an offset of -0.9, the parent
            // moves right by 0.9, and the row ends at -6.1.
            if (transform.rectTransform().position.x < -6.1f && transform.rectTransform().position.x > -8.5f)
            {
                float offset = transform.rectTransform().position.x + 6.1f;
                var pos_wh = transform.parent.position;
                transform.parent.position = new Vector3(transform.parent.position.x - offset, pos_wh.y, pos_wh.z);
            }

            // With UICache.isShowGiveFriendSkin set, the skin-gift view opens directly instead of
            // the action menu; both use the row anchor's position.
            if(UICache.isShowGiveFriendSkin==true)
            {
                var msg = new ShowGiveFriendSkinMsg()
                {
                    info = this.friendModel,
                    worldPos = itemMenuAnchor.transform.position
                };

                TMessage.Notify(msg);
            }
            else
            {
                TMessage.Notify(null as HideGiveLandInfoViewMsg);
                var msg = new ShowFriendItemMenuMsg()
                {
                    info = this.friendModel,
                    worldPos = itemMenuAnchor.transform.position
                };

                TMessage.Notify(msg);
            }
            
            
        }
    }

    /// <summary>
    /// Sends reqApplyYaoShu with the friend's DBId, sets the UICache flags, and marks the row as
    /// invited locally by showing the sign and hiding the button, without waiting for a reply.
    /// </summary>
    void OnInviteShakeClick()
    {
        UICache.toShowFriendListView = true;
        UICache.toShowShakeCountdownView = true;
        KBEngine.Account.baseCall.Friends.reqApplyYaoShu((ulong)friendModel.DBId);
        invitedSign.SetActive(true);
        inviteShakeBtn.interactable = false;
        inviteShakeBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does not hide the row; it opens a confirmation prompt, and only confirming sends
    /// reqDelFriend and shows a toast, while cancelling does nothing.
    /// </summary>
    public override void Hide()
    {
        MonoSingleton<PromptManager>.Instance.Show(string.Format("确定删除好友<color=#458d6d>{0}</color>吗?", friendModel.nickname),
            () =>
            {
                KBEngine.Account.baseCall.Friends.reqDelFriend((ulong)friendModel.DBId);
                UIViewSingleton<ToastManager>.Instance.Show("删除好友成功", TOAST_TYPE.landscape);
            }, () =>
            {

            });
    }

    public string shakeStartTimeKey
    {
        get
        {
            // string.Format gets no placeholders here, so the key is the prefix followed by the
            // account.
            return string.Format("shakeStartTime_" + UserInfo.instance.account);
        }
    }

    public Toggle toggle
    {
        get
        {
            if (_toggle == null)
            {
                _toggle = GetComponent<Toggle>();
            }
            return _toggle;
        }
    }

    static Material _greyMaterial;
    /// <summary>
    /// One material is shared by all rows and created on first access.
    /// </summary>
    static Material greyMaterial
    {
        get
        {
            if (_greyMaterial == null)
            {
                _greyMaterial = new Material(Shader.Find("Custom/Default Grey"));
            }
            return _greyMaterial;
        }
    }

    /// <summary>
    /// When the list opens for giving fruit, only the first row of FriendModel.AllSort selects
    /// itself, and only once, because isFristFrient is cleared afterwards. OnToggled is called
    /// directly, so toggle.isOn does not change.
    /// </summary>
    private void UpdateItem(ShowFriendViewMsg msg)
    {
        
        if (null != msg && msg.onlyShowFriendList && msg.IsGive)
        {
            Debuger.Log("UICache.isGiveFruit=" + UICache.isGiveFruit + "UICache.isFristFrient=" + UICache.isFristFrient + (friendModel == FriendModel.AllSort[0]));
            if (UICache.isGiveFruit == true && friendModel == FriendModel.AllSort[0] && UICache.isFristFrient)
            {
                OnToggled(true);
                UICache.isFristFrient = false;
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        AddListener<ShowFriendViewMsg>(UpdateItem);
        AddButtonListener(inviteShakeBtn, OnInviteShakeClick);
        toggle.onValueChanged.AddListener(OnToggled);
        
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowFriendViewMsg>(UpdateItem);
        RemoveButtonListener(inviteShakeBtn, OnInviteShakeClick);
        toggle.onValueChanged.RemoveListener(OnToggled);
    }
}
