/*
 * Positions a per-friend action menu above the tapped friend row, stores that friend in
 * UICache.currSelectFriend, and sets up four buttons according to whether the player is on their
 * own farm. On the own farm the give-land and skin buttons are enabled and the invite button is
 * hidden. Elsewhere the skin button is disabled, and the invite button's state comes from
 * IsInviteStealFriend.isInviteStealFriends plus a per-friend invite timestamp. Button handlers
 * send messages through TMessage or server calls and then hide the menu, with message and button
 * listeners added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using DG.Tweening;

public class FriendItemMenuView : UIViewController
{
    /// <summary>
    /// These are the two sprite names ChangeInviteBtn puts on the invite button: SpriteOrg when it
    /// can be pressed, SpriteHui when it cannot.
    /// </summary>
    string SpriteOrg = "Button_mid-orange";
    string SpriteHui = "TY_Button_hy04b";

    public Button gotoFarmBtn;
    public Button giveLandBtn;
    public Button inviteStoleBtn;
    public Button giveSkinBtn;
    /// <summary>
    /// Each _rog/_hui text pair is switched opposite to each other, so one label per button is
    /// visible at a time.
    /// </summary>
    public Text inviteStoleBtnText_rog;
    public Text inviteStoleBtnText_hui;
    public Text giveBtnText_rog;
    public Text giveBtnText_hui;

    /// <summary>
    /// Casts the own transform, so the GameObject must carry a RectTransform.
    /// </summary>
    public RectTransform itemMenuRT => (RectTransform)transform;

    public void Show(ShowFriendItemMenuMsg msg)
    {
        Debuger.Log("FriendItemMenuView.Show()" + msg.info.nickname);
        // Set before anything else, because the click handlers read the selected friend from
        // UICache rather than from the message.
        UICache.currSelectFriend = msg.info;
        Vector3 worldPos = msg.worldPos;
        Vector2 offset = new Vector2(0f, 215f);
        // Converts the world position of the row's anchor into a canvas position, shifted by the
        // (0, 215) offset, and places the menu there.
        Vector2 sceneItemMenuPos = Utils.GetCanvasPosByWorld(worldPos, MonoSingleton<CanvasManager>.Instance.canvas, offset); ;
        itemMenuRT.anchoredPosition = sceneItemMenuPos;

        bool inSelfFarm = GameService.state.farmState == FarmState.self;
        Utils.SetFadeEffect(!inSelfFarm, giveSkinBtn.gameObject, MonoSingleton<ResMgr>.Instance.greyMaterial);
        if (inSelfFarm == false)
        {
            giveBtnText_rog.gameObject.SetActive(false);
            giveBtnText_hui.gameObject.SetActive(true);
            giveSkinBtn.interactable = false;
        }
        else
        {
            giveBtnText_rog.gameObject.SetActive(true);
            giveBtnText_hui.gameObject.SetActive(false);
            giveSkinBtn.interactable = true;
        }


        // Give-land shows only on the own farm and invite only elsewhere, so the two never appear
        // together.
        giveLandBtn.gameObject.SetActive(inSelfFarm);
        inviteStoleBtn.gameObject.SetActive(!(GameService.state.farmState == FarmState.self));
        if (null != GameService.state && GameService.state.farmState != FarmState.self)
        {
            //在字典里找到当前好友，查询能否被偷相关信息
            if (IsInviteStealFriend.isInviteStealFriends.ContainsKey(UICache.currSelectFriend.DBId))
            {
                Debuger.Log("字典中找到当前dbid=" + UICache.currSelectFriend.DBId+"name="+ UICache.currSelectFriend.nickname+ "是否能偷cansteal=" + IsInviteStealFriend.isInviteStealFriends[UICache.currSelectFriend.DBId]);
                if (IsInviteStealFriend.isInviteStealFriends[UICache.currSelectFriend.DBId])
                {
                    //说明可以偷了，要区分之前是否请求过
                    if (!UICache.currSelectFriend.IsInviteTime.TryGetValue(UICache.FriendDbid, out int inviteTime) || inviteTime == 0) // no entry on a stranger's farm: not invited yet
                    {
                        ChangeInviteBtn(true);
                    }
                    else
                    {
                        // InviteAStoleBClick stores a stamp from GetTargetTimeStamp with a
                        // one-minute TimeSpan; until CheckIfNowTimeout reports that stamp as
                        // passed, reopening the menu keeps the button disabled.
                        if (MonoSingleton<GameTimeManager>.Instance.CheckIfNowTimeout(inviteTime))
                        {
                            ChangeInviteBtn(true);
                        }
                        else
                        {
                            ChangeInviteBtn(false);
                        }
                    }
                }
                else
                {
                    ChangeInviteBtn(false);
                }
            }
            else
            {
                ChangeInviteBtn(false);
            }
        }

        // The menu is shown only after every button has been set up.
        Show();
    }
    /// <summary>
    /// Keeps the invite button's interactable state, visible label and sprite in step; with
    /// transition set to None in both branches, only the sprite swap marks the state.
    /// </summary>
    void ChangeInviteBtn(bool active)
    {
        inviteStoleBtn.interactable = active;//邀请首先colider开启
        inviteStoleBtnText_rog.gameObject.SetActive(active);
        inviteStoleBtnText_hui.gameObject.SetActive(!active);
        if (active)
        {
            SetSprite(inviteStoleBtn.image, SpriteOrg);
            inviteStoleBtn.transition = Selectable.Transition.None; //加载image的话，先关transition
        }
        else
        {
            SetSprite(inviteStoleBtn.image, SpriteHui);
            inviteStoleBtn.transition = Selectable.Transition.None; //加载image的话，先关transition
        }
    }

    /// <summary>
    /// Reads the selected friend's DBId into GoToFriendFarmMsg, then sends the friend model a show
    /// notification so its row rebuilds, hides the friend list and finally this menu.
    /// </summary>
    void GotoFarm()
    {
        Debuger.Log("GoToFarm click");
        TMessage.Notify(null as HideGiveLandInfoViewMsg);
        var msg = new GoToFriendFarmMsg()
        {
            DBId = UICache.currSelectFriend.DBId
        };
        TMessage.Notify(msg); 
        if (UICache.currSelectFriend != null)
            UICache.currSelectFriend.NotifyChange(NotifyViewType.show);
        TMessage.Notify(null as HideFriendListViewMsg);
        Hide();
    }

    void GiveLand()
    {
        UICache.showingGiveLandInfoView = true;
        TMessage.Notify(null as ShowSmallestGiveLandMsg);
        TMessage.Notify(null as HideFriendViewMaskMsg);
        Hide();
    }

    /// <summary>
    /// Passes this menu's own world position, not the row anchor, as worldPos.
    /// </summary>
    void GiveSkin()
    {
        Debuger.Log("GiveSkinBtn");
        var msg = new ShowGiveFriendSkinMsg()
        {
            info = UICache.currSelectFriend,
            worldPos = transform.position
        };
        TMessage.Notify(msg);
        Hide();
    }
    /// <summary>
    /// This is the server answer about stealing; it sets only the fade and interactable state,
    /// without the sprite and label swap that ChangeInviteBtn does.
    /// </summary>
    void OnCheckAStoleBRespMsg(CheckAStoleBRespMsg msg)
    {
        //  服务器返回的所有信息(当前能否被邀请偷)
        Debuger.Log("canstole:" + msg.canStole);

        Utils.SetFadeEffect(!msg.canStole, inviteStoleBtn.gameObject, MonoSingleton<ResMgr>.Instance.greyMaterial);
        inviteStoleBtn.interactable = msg.canStole;
    }
    /// <summary>
    /// Sends the selected friend's DBId together with the visited friend's DBId and nickname,
    /// records the invite stamp under UICache.FriendDbid, and disables the button locally without
    /// waiting for a reply.
    /// </summary>
    void InviteAStoleBClick()
    {
        //下次的响应时间
        KBEngine.Account.baseCall.Friends.reqApplySteal((ulong)UICache.currSelectFriend.DBId, (ulong)UICache.currVisitFriend.DBId,UICache.currVisitFriend.nickname);
        UICache.currSelectFriend.IsInviteTime[UICache.FriendDbid] = MonoSingleton<GameTimeManager>.Instance.GetTargetTimeStamp(new System.TimeSpan(0, 1, 0));
        UIViewSingleton<ToastManager>.Instance.Show("邀请成功", TOAST_TYPE.landscape);
        ChangeInviteBtn(false);
    }

    /// <summary>
    /// Re-enables the invite button and clears its fade whatever the message carries.
    /// </summary>
    void OnInviteAStoleBRespMsg(InviteAStoleBRespMsg msg)
    {
        Debuger.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxx");
        inviteStoleBtn.interactable = true;
        Utils.SetFadeEffect(false, inviteStoleBtn.gameObject, MonoSingleton<ResMgr>.Instance.greyMaterial);
    }

    /// <summary>
    /// Adapts the message listener signature to the parameterless Hide.
    /// </summary>
    void Hide(HideFriendItemMenuMsg msg)
    {
        Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowFriendItemMenuMsg>(Show);
        AddListener<HideFriendItemMenuMsg>(Hide);
        AddListener<CheckAStoleBRespMsg>(OnCheckAStoleBRespMsg);
        AddListener<InviteAStoleBRespMsg>(OnInviteAStoleBRespMsg);

        AddButtonListener(gotoFarmBtn, GotoFarm);
        AddButtonListener(giveLandBtn, GiveLand);
        AddButtonListener(inviteStoleBtn, InviteAStoleBClick);
        AddButtonListener(giveSkinBtn, GiveSkin);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowFriendItemMenuMsg>(Show);
        RemoveListener<HideFriendItemMenuMsg>(Hide);
        RemoveListener<CheckAStoleBRespMsg>(OnCheckAStoleBRespMsg);
        RemoveListener<InviteAStoleBRespMsg>(OnInviteAStoleBRespMsg);


        RemoveButtonListener(gotoFarmBtn, GotoFarm);
        RemoveButtonListener(giveLandBtn, GiveLand);
        RemoveButtonListener(inviteStoleBtn, InviteAStoleBClick);
        RemoveButtonListener(giveSkinBtn, GiveSkin);
    }
}
