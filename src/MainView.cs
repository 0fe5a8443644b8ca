/*
 * Drives the main farm screen's overlay and switches it between the player's own farm and a
 * visited farm. Clicks and bus messages either open other screens through TMessage notifications
 * or send requests through KBEngine.Account.baseCall. Visiting a farm or returning home resets
 * shared state in UICache, GameService.state.farmState and the guardian, pet and item models, then
 * requests land data. The layout is redrawn later by Show, once ShowMainViewMsg or
 * ShowFriendFarmMsg arrives. While a friend's farm is open, a coroutine polls steal checks and
 * FixedUpdate watches the accelerometer for a shake.
 */
using CoreFramework;
using static Debuger;
using DG.Tweening;
using KnowledgeItemModelConst;
using System.Collections.Generic;
using System.Linq;
using UGFramework.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Tweens;
using static Utils;
using Yarn;

public class MainView : UIViewController
{
    /// <summary>
    /// Accelerometer state for shake detection: the y reading from the previous FixedUpdate, the
    /// current reading and the change between them.
    /// </summary>
    float old_y, new_y, d_y;
    /// <summary>
    /// Latch that allows one shake request per visit. Show clears it when entering a farm in shake
    /// mode, and ShakeTree sets it.
    /// </summary>
    bool shaked;

    /// <summary>
    /// Handle to the running IsStealFriend loop, kept so that GoToFriendFarm and GoHome can stop
    /// it.
    /// </summary>
    private System.Collections.IEnumerator corotine;

    #region public references
    /// <summary>
    /// 守护键
    /// </summary>
    public Button guardianBtn;
    /// <summary>
    /// 活动界面
    /// </summary>
    public Button activityBtn;
    /// <summary>
    ///排行榜
    /// </summary>
    public Button mapBtn;
    /// <summary>
    /// 信息
    /// </summary>
    public Button msgBtn;
    /// <summary>
    /// 捡宠物按钮
    /// </summary>
    public Button ARBtn;
    /// <summary>
    /// 仓库
    /// </summary>
    public Button warehouseBtn;
    /// <summary>
    /// 设置
    /// </summary>
    public Button settingBtn;
    /// <summary>
    /// 商店
    /// </summary>
    public Button shopBtn;
    /// <summary>
    /// 好友
    /// </summary>
    public Button friendBtn;
    /// <summary>
    ///偷取树果
    /// </summary>
    public Button stoleAllBtn;
    /// <summary>
    ///返回
    /// </summary>
    public Button goHomeBtn;
    /// <summary>
    /// 添加钱
    /// </summary>
    public Button addCoinBtn;
    /// <summary>
    /// 添加蛋
    /// </summary>
    public Button addeggBtn;
    /// <summary>
    /// 头像
    /// </summary>
    public Button iconBtn;
    /// <summary>
    /// 宠物合成
    /// </summary>
    public Button ComposeBtn;

    /// <summary>
    /// go go
    /// </summary>
    public Button uGoGoBtn;
    /// <summary>
    /// 孵蛋屋
    /// </summary>
    public Button eggShopBtn;
    /// <summary>
    /// 公告按钮
    /// </summary>
    public Button announcementBtn;
    /// <summary>
    /// 钻石
    /// </summary>
    public Button addAtmBtn;

    public List<Button> btns;

    //好友摇钱树
    public Toggle friendToogle;
    public Text nickNameText;
    public Text friendCoins;
    public Text MsgNumText;
    public Image iconImage;
    public Image MsgImage;
    //公告红点
    public Image NoticeImag;
    //许愿树红点
    public Image WishImag;
    //房屋红点
    public Image HouseImag;




    //本人农场还是好友
    public GameObject economicsSelfRoot;
    public GameObject mainBtnSelfRoot;
    public GameObject friendFarmRoot;
    public GameObject shakeSignRoot;

    public GameObject unreadFriendMsgSign;
    #endregion
    /// <summary>
    /// DBIds of the player's other friends, sent with each steal-eligibility request. IsStealFriend
    /// fills it once per visit and reuses it for every later request.
    /// </summary>
    private List<ulong> IsInviteDbidList = new List<ulong>();

    /// <summary>
    /// Fetched from the model store on each access, so each read gives the current friend list
    /// rather than a cached copy.
    /// </summary>
    private List<FriendModel> friendModels
    {
        get { return CoreFramework.Model.GetAll<FriendModel>(); }
    }

    /// <summary>
    /// isFriend picks which root objects are shown. Own farm uses the economics and main-button
    /// roots, and a visited farm uses friendFarmRoot. friendInfo is used only in the visited case,
    /// and a null value leaves the previous header icon and name in place.
    /// </summary>
    public void Show(bool isFriend, FriendModel friendInfo = null)
    {   //这个界面在GameInit注册的时候，是最先注册，所以就会最先显示。
        //如果在这里把游戏开始界面隐藏的话，会导致游戏开始界面的相机直接掐死。
        //解决方法就是把显示游戏开始界面的功能放到Start（），之后再Show（） 
        base.Show();
        Debuger.LogFormat("mainview.show() time:{0}", Time.time);

        economicsSelfRoot.SetActive(!isFriend);
        mainBtnSelfRoot.SetActive(!isFriend);
        friendFarmRoot.SetActive(isFriend);

        if (isFriend)
        {
            if (friendInfo != null)
            {
                var iconStr = friendInfo.iconStr;
                SetSprite(iconImage, iconStr);
                SetLabel(nickNameText, friendInfo.nickname);


                Debuger.Log("去好友家" + UICache.inFriendFarmToShaking);
                //查看当好友家的土地信息
                LandModel.All.ForEach(x => { Debuger.Log("x.index=" + x.landIndex + "x.canstole=" + x.canStole); });
                Debuger.Log("是否能偷" + LandModel.All.Exists(model => model.canStole == true) + LandModel.All.Count);
                // The steal button first appears only when at least one visited land has canStole
                // set and the visit is not in shake mode. The branches below can then override
                // this.
                stoleAllBtn.gameObject.SetActive(LandModel.All.Exists(model => model.canStole == true) && !(UICache.inFriendFarmToShaking));
            }
            // Shake mode hides the steal button and shows the shake sign. Steal mode shows the
            // button even when no land reported canStole. In any other case only the shake sign is
            // hidden, and the button keeps the state set above.
            if (UICache.inFriendFarmToShaking)   //进入好友农场是摇树
            {
                Debuger.Log("inFriendFarmToShaking");
                shakeSignRoot.SetActive(true);
                stoleAllBtn.gameObject.SetActive(false);
            }
            else if (UICache.inFriendFarmToSteal)   //进入好友农场偷取树果
            {
                stoleAllBtn.gameObject.SetActive(true);
                shakeSignRoot.SetActive(false);
            }
            else
            {
                shakeSignRoot.SetActive(false);
            }
            Debuger.Log(UICache.inFriendFarmToShaking);


            if (UICache.isGuardianBubble)
            {
                TMessage.Notify<HideGuardianBubble>(null);
            }
            // Bubbles and the countdown that belong to the player's own farm are hidden while
            // another farm is shown.
            TMessage.Notify<HideLandBubble>(null);
            TMessage.Notify<HideShakeCountdownMsg>(null);
            if (UICache.inFriendFarmToShaking)
            {
                // Re-arms FixedUpdate so this visit can send one shake request.
                shaked = false;
            }
        }
        else
        {
            // Firing the change events refreshes the header name, icon and every currency label
            // through whatever is subscribed, including OnUserInfoChange.
            UserInfo.onUserinfoChanged();
            UserInfo.onEcomomicsChanged("coins");
            UserInfo.onEcomomicsChanged("eCoins");
            UserInfo.onEcomomicsChanged("diamonds");
            UserInfo.onEcomomicsChanged("yuan");

            TMessage.Notify<ShowShakeCountdownMsg>(null);
            // The wish-tree red dot is shown only while free lotto draws remain.
            if (WishTreeModel.FreeLottoNum > 0)
            {
                WishImag.gameObject.SetActive(true);
            }
            else
            {
                WishImag.gameObject.SetActive(false);
            }
            Debuger.Log("WishTreeModel.FreeLottoNum=" + WishTreeModel.FreeLottoNum);

            if (UICache.isGuardianBubble)
            {
                TMessage.Notify<ShowGuardianBubble>(null);
            }
            // A cached guardian bubble message is fetched in both branches, but it is re-sent only
            // if a guardian has been bought.
            if (GameService.state.cachedMessages.ContainsKey<ShowGuardianBubbleMsg>())
            {
                if (GuardianManager.selfModel.hasBought)
                {
                    var msg = GameService.state.cachedMessages.GetMessage<ShowGuardianBubbleMsg>();
                    TMessage.Notify(msg);
                }
                else
                {
                    GameService.state.cachedMessages.GetMessage<ShowGuardianBubbleMsg>();
                }
            }

            if (GameService.state.cachedMessages.ContainsKey<GuardianHarvestMsg>())
            {
                var msg = GameService.state.cachedMessages.GetMessage<GuardianHarvestMsg>();
                TMessage.Notify(msg);
            }
        }

        // Asks every friend model to refresh its views, so friend entries update after each switch
        // between farms.
        if (FriendModel.All.Count != 0)
        {
            FriendModel.All.ForEach(model =>
            {
                model.NotifyChange(NotifyViewType.update);
            });
        }

        if (NoticeModel.IsDif)
        {
            NoticeImag.gameObject.SetActive(true);
        }
        else
        {
            NoticeImag.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// The friend panel is limited to the plain friend list while visiting another farm or when
    /// logged in as a guest. Otherwise it opens in full.
    /// </summary>
    private void OnFriendClick()
    {
        GameTool.playBttonMus();
        CheckGiveLandInfoViewOpen();
        var onlyShowFriendList = GameService.state.farmState == FarmState.friend || GameService.state.farmState == FarmState.stranger || GameService.state.loginType == LoginType.guest;
        TMessage.Notify<ShowFriendViewMsg>(new ShowFriendViewMsg() { onlyShowFriendList = onlyShowFriendList });
    }

    /// <summary>
    /// Red dot on the friend button. Zero or a negative count hides it.
    /// </summary>
    private void OnUnreadFriendMsgCountMsg(UnReadFriendMsgCountMsg msg)
    {

        if (msg.count > 0)
        {
            unreadFriendMsgSign.SetActive(true);
        }
        else
        {
            unreadFriendMsgSign.SetActive(false);
        }
    }




    /// <summary>
    /// 是否点击好友   
    /// </summary>
    /// <param name="b"> 进入好友家请求该好友是否有被偷取资格</param>
    void isInviteFriendSteal(bool b, long dbid)
    {
        // true clears the shared invite list and starts the loop that corotine already holds, so
        // the caller must assign corotine first. false stops the loop and clears the list. dbid is
        // not read here.
        if (b)
        {
            IsInviteStealFriend.isInviteStealFriends.Clear();
            StartCoroutine(corotine);
        }
        else
        {
            StopCoroutine(corotine);
            IsInviteStealFriend.isInviteStealFriends.Clear();
        }
    }

    /// <summary>
    /// Waits 0.8 s, then collects the DBIds of all friends except the visited one. It retries every
    /// 0.8 s until at least one is found, and then sends the first steal check. After that it
    /// repeats the same request every 60 s with the same list until stopped. For example, friends
    /// 5, 7 and 9 while visiting 7 gives a list of [5, 9] and a request for target 7.
    /// </summary>
    private System.Collections.IEnumerator IsStealFriend(long Dbid)
    {
        Debuger.Log("请求其他好友能否偷当前好友");
        IsInviteDbidList.Clear();
        yield return Utils.Yield.GetYieldForSeconds(0.8f);
        // Each retry adds to the list only while it is still empty, and the loop breaks once
        // anything is added, so no DBId is added twice.
        while (true)
        {
            FriendModel.All.ForEach(mode =>
            {
                if (mode.DBId != Dbid)
                    IsInviteDbidList.Add((ulong)mode.DBId);
            });
            if (IsInviteDbidList.Count != 0)
            {
                Debug.Log(IsInviteDbidList.Count);
                KBEngine.Account.baseCall.Friends.reqCheckCanSteal(IsInviteDbidList, (ulong)Dbid);
                break;
            }
            yield return Utils.Yield.GetYieldForSeconds(0.8f);
        }
        while (true)
        {
            yield return Utils.Yield.GetYieldForSeconds(60f);
            if (IsInviteDbidList.Count != 0)
                KBEngine.Account.baseCall.Friends.reqCheckCanSteal(IsInviteDbidList, (ulong)Dbid);
        }
    }

    /// <summary>
    /// Closes the friend toggle and moves it back to its fixed anchored position.
    /// </summary>
    private void HideFriendListView(HideFriendListViewMsg msg)
    {
        friendToogle.isOn = false;
        (friendToogle.transform as RectTransform).anchoredPosition = new Vector2(0.1f, 0.5f);
    }

    /// <summary>
    /// In steal mode the request targets the third party named in the push info and carries the
    /// push id, and the mode flag is then cleared so the next press targets the visited friend.
    /// Otherwise it targets the current friend with an id of 0.
    /// </summary>
    private void StoleTree()
    {
        if (UICache.inFriendFarmToSteal)
        {
            KBEngine.Account.baseCall.Friends.reqSteal((ulong)UICache.pushinfo.StealDbid, UICache.pushinfo.StealName, (ulong)UICache.pushinfo.Id);
            UICache.inFriendFarmToSteal = false;
            Debuger.Log("点取偷取第三方人,被偷人的DBID=" + UICache.pushinfo.StealDbid + "UICache.pushinfo.StealName=" + UICache.pushinfo.StealName);
        }
        else
        {
            KBEngine.Account.baseCall.Friends.reqSteal((ulong)UICache.currVisitFriend.DBId, UICache.currVisitFriend.nickname, 0);
        }
    }

    /// <summary>
    /// Hides the steal button after any steal response, whether or not a shake happened.
    /// </summary>
    private void OnStoleTreeRespMsg(StoleTreeRespMsg msg)
    {
        //没有摇树，上一个人偷完，应该能去继续偷下一个，直接取消手
        Debuger.Log("偷完后取消手");
        stoleAllBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs only on another player's farm, while shake mode is on and before a shake has been sent.
    /// A jump of more than 1 in acceleration.y between two fixed steps counts as a shake. For
    /// example, readings of -0.2 then 0.9 give 1.1 and trigger it. old_y starts at 0, so the first
    /// sampled reading is compared with 0.
    /// </summary>
    private void FixedUpdate()
    {
        if (GameService.state.farmState != FarmState.self && UICache.inFriendFarmToShaking && !shaked)
        {
            new_y = Input.acceleration.y;
            d_y = new_y - old_y;
            old_y = new_y;
            if (d_y > 1)
            {
                ShakeTree();
            }
        }
    }

    /// <summary>
    /// Clears shake mode and sets the latch before sending, so FixedUpdate cannot send a second
    /// request. The phone vibrates as feedback.
    /// </summary>
    private void ShakeTree()
    {
        UICache.inFriendFarmToShaking = false;
        Debuger.Log("Handheld.Vibrate ()");
        shaked = true;
        Handheld.Vibrate();
        Debuger.Log("dbid:" + UICache.FriendDbid + "uuID=" + (ulong)UICache.pushinfo.Id);
        KBEngine.Account.baseCall.Friends.reqYaoShu((ulong)UICache.FriendDbid, (ulong)UICache.pushinfo.Id);
    }

    private void OnShakeTreeRespMsg(ShakeTreeRespMsg msg)
    {

    }

    /// <summary>
    /// On first login the real name and icon are replaced by a placeholder. The chosen sprite name
    /// is also stored on ResMgr, where other code can read the current user icon.
    /// </summary>
    private void OnUserInfoChange()
    {
        var nickName = userInfo.nickname;
        var spriteName = GameTool.GetSpriteNameByGenderAndIndex(new GenderAndIcon(userInfo.gender, userInfo.picIndex));
        Debuger.LogFormat("User iconSprite:{0}", spriteName);

        if (userInfo.firstLogin)
        {
            nickName = "???";
            spriteName = "head_charac_who";
        }
        else
        {

        }

        MonoSingleton<ResMgr>.Instance.userIconSprite = spriteName;

        SetLabel(nickNameText, nickName);
        SetSprite(iconImage, spriteName);
    }

    /// <summary>
    /// Order matters here. Guardian, pet and item state from the previous farm are cleared before
    /// the lands are reset and the new land data is requested, so the old farm's data is not drawn
    /// over the new one.
    /// </summary>
    private void GoToFriendFarm(GoToFriendFarmMsg msg)
    {
        var friendDbid = msg.DBId;
        UICache.FriendDbid = friendDbid;

        Debuger.LogFormat("请求去好友家  IBID:{0}  Time:{1}", friendDbid, Time.time);

        //隐藏守护兽信息和宠物的扑捉
        GuardianManager.selfModel.visible = false;
        GuardianManager.selfModel.NotifyChange(NotifyViewType.update);

        GuardianManager.friendModel.Clear();
        GuardianManager.friendModel.NotifyChange(NotifyViewType.hide);
        Model.DeleteAll<PetModel>();

        ClearKYTBItemModel();

        // A DBId that is not in the friend list marks the visit as a stranger's farm rather than a
        // friend's.
        UICache.currVisitFriend = friendModels.Find(x => x.DBId == friendDbid);
        Debuger.Log("UICache.currVisitFriend" + friendModels.Count);
        if (UICache.currVisitFriend != null)
        {
            GameService.state.farmState = FarmState.friend;
        }
        else
        {
            GameService.state.farmState = FarmState.stranger;
        }

        GameTool.InitLand();
        KBEngine.Account.baseCall.Land.reqAllLandInfo((ulong)friendDbid);
        // farmState is always friend or stranger at this point, so every visit restarts the
        // steal-check loop for the new DBId.
        if (GameService.state.farmState != FarmState.self)
        {
            if (corotine != null) StopCoroutine(corotine); // the last visit's loop
            corotine = IsStealFriend(UICache.FriendDbid);
            isInviteFriendSteal(true, UICache.FriendDbid);
        }
        TMessage.Notify<ShowLoadingFriendFarmMsg>(null);
        TMessage.Notify<ShowComunicationSpinMsg>(null);
        if (UICache.IsFriendToggle)
        {
            TMessage.Notify<HideFriendViewMsg>(null);
        }
        ToastManager.Instance.Hide();
        // Hides the friend item menu after a one-second timer rather than at once.
        MonoSingleton<TimerManager>.Instance.AddTimer<int>(1f, args =>
        {
            TMessage.Notify<HideFriendItemMenuMsg>(null);
        });
    }

    /// <summary>
    /// FriendDbid is reset and the steal loop is stopped before farmState returns to self. The same
    /// clean-up as GoToFriendFarm follows, and then the own-farm land data and general data are
    /// requested with 0 as the id.
    /// </summary>
    private void GoHome()
    {
        UICache.FriendDbid = 0;
        shakeSignRoot.SetActive(false);
        isInviteFriendSteal(false, UICache.FriendDbid);
        TMessage.Notify<ShowLoadingFriendFarmMsg>(null);
        TMessage.Notify<ShowComunicationSpinMsg>(null);

        GameService.state.farmState = FarmState.self;

        //隐藏守护兽信息和宠物的扑捉
        GuardianManager.selfModel.visible = false;
        GuardianManager.selfModel.NotifyChange(NotifyViewType.update);

        GuardianManager.friendModel.Clear();
        GuardianManager.friendModel.NotifyChange(NotifyViewType.hide);
        Model.DeleteAll<PetModel>();

        ClearKYTBItemModel();
        GameTool.InitLand();
        KBEngine.Account.baseCall.Land.reqAllLandInfo(0);

        TMessage.Notify<ShowMainViewMsg>(null);
        KBEngine.Account.baseCall.reqData(0);
        // The steal and shake flags are cleared and the lands are shown only after one second, so
        // until then the old visit's mode flags are still set.
        MonoSingleton<TimerManager>.Instance.AddTimer<int>(1f, args =>
        {
            UICache.inFriendFarmToShaking = false;
            UICache.inFriendFarmToSteal = false;
            TMessage.Notify<ShowLandsMsg>(null);
        });
    }

    /// <summary>
    /// Empties the four item models so items from one farm do not carry over to the next.
    /// </summary>
    private void ClearKYTBItemModel()
    {
        ItemModel.KaiModel.ClearModel();
        ItemModel.YuanModel.ClearModel();
        ItemModel.TongModel.ClearModel();
        ItemModel.BaoModel.ClearModel();
    }

    private void OnGoHomeMsg(GoHomeMsg msg)
    {
        GoHome();
    }

    /// <summary>
    /// Values of 100,000,000 or more are shown in units of 亿 with two decimals. For example,
    /// 250,000,000 becomes "2.50亿", and 99,999,999 is shown in full. In steal mode the header also
    /// switches to the icon and name from StealManInfo, and the steal button is shown.
    /// </summary>
    void GetFriendCoins(UpdeteFriendCoins Msg)
    {
        if (Msg == null)
        {
            return;
        }
        Debuger.Log("Msg.CoinNum=" + Msg.CoinNum);
        if (Msg.CoinNum >= 100000000)
        {
            friendCoins.text = string.Format("{0:F2}亿", Msg.CoinNum / 100000000.0);
        }
        else
        {
            friendCoins.text = Msg.CoinNum.ToString();
        }
        if (UICache.inFriendFarmToSteal)
        {
            Debuger.Log("偷树显示按钮");
            var spriteName = GameTool.GetSpriteNameByGenderAndIndex(StealManInfo.instance.gi);
            SetSprite(iconImage, spriteName);
            SetLabel(nickNameText, StealManInfo.instance.nickname);
            stoleAllBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Guests get a bind-account prompt. Otherwise the Java activity reports the SDK version. Above
    /// 23, missing location permissions are requested, and the pet request is sent only if the GPS
    /// service is on. Otherwise the prompt links to system location settings. At 23 or below the
    /// pet request is sent at once.
    /// </summary>
    private void OnARClick()
    {
        CheckGiveLandInfoViewOpen();
        Debuger.Log("onarclick");
        //  判断是否是游客
        if (GameService.state.loginType == LoginType.guest)
        {
            MonoSingleton<PromptManager>.Instance.Show("绑定账号之后才能去抓宠物哦!", () => { });
        }
        else
        {
            var androidVersion = Utils.currentActivity.Call<int>("getSDKVersion");
            Debuger.Log("AndroidVersion:" + androidVersion);

            if (androidVersion > 23)
            {
                bool goodLoc = Utils.currentActivity.Call<bool>("checkPermission", 1);
                bool bestLoc = Utils.currentActivity.Call<bool>("checkPermission", 2);
                bool gpsServivce = Utils.currentActivity.Call<bool>("checkGPSServic");
                Debuger.LogFormat("gpsServivce:{0} goodLoc:{1} bestLoc:{2}", gpsServivce, goodLoc, bestLoc);

                // Permission requests run without waiting for their result, and the code goes
                // straight on to the GPS check.
                if (!goodLoc)
                {
                    Debug.Log("进行app ACCESS_COARSE_LOCATION 授权");
                    Utils.currentActivity.Call("grantPermission", 1);
                }
                if (!bestLoc)
                {
                    Debug.Log("进行app ACCESS_FINE_LOCATION 授权");
                    Utils.currentActivity.Call("grantPermission", 2);
                }

                if (!gpsServivce)
                {
                    MonoSingleton<PromptManager>.Instance.Show("定位失败，点击跳转设置界面\n请开启\"定位服务\"开关",
                        () =>
                        {
                            Utils.currentActivity.Call("openSysLocaltionSetting");
                        });
                }
                else
                {
                    TMessage.Notify<ShowComunicationSpinMsg>(null);
                    KBEngine.Account.baseCall.Pet.reqPetSelfInfo();
                }
            }
            else
            {
                TMessage.Notify<ShowComunicationSpinMsg>(null);
                KBEngine.Account.baseCall.Pet.reqPetSelfInfo();
            }
        }
    }

    private void EmployGuardian()
    {
        CheckGiveLandInfoViewOpen();
        //保安员菜单
        //守护兽出售界面
        TMessage.Notify(new ShowBuyGuardianViewMsg { notifyView = NotifyViewType.show });
    }

    /// <summary>
    /// Refreshes the shake-type push messages before opening the message view, so that view shows
    /// their current state.
    /// </summary>
    private void OnMsgClick()
    {
        CheckGiveLandInfoViewOpen();
        HideFriendList();
        Debuger.Log("点击消息按钮");
        PushMessage.GetPushInfosByType(PushType.shake).ForEach(model =>
        {
            model.NotifyChange(NotifyViewType.update);
        }
        );
        TMessage.Notify<ShowMessageViewMsg>(null);
        TMessage.Notify<StartCointMsg>(null);
    }

    private void OnEggShopClick()
    {
        //  孵蛋屋
        HideFriendList();
        TMessage.Notify<ShowShopEggViewMsg>(null);
    }

    private void activityBtnClick()
    {
        HideFriendList();
        TMessage.Notify<ShowWishTreeViewMsg>(null);
        Debuger.Log("activityBtnClick");
    }

    /// <summary>
    /// If the simulated server time is past the stored rank update time, the rank request is sent
    /// with true and a spinner is shown, and IsUpdateDate is set. Otherwise the request is sent
    /// with false and the rank view opens at once.
    /// </summary>
    private void OnRankClick()
    {
        Debuger.Log("mapClick");
        CheckGiveLandInfoViewOpen();
        HideFriendList();
        if (MonoSingleton<GameTimeManager>.Instance.simServerTime > Utils.TimestampToDateTime(UICache.RankUpdateTime))
        {
            GameTool.ReqRank(true);
            TMessage.Notify<ShowComunicationSpinMsg>(null);
            UICache.IsUpdateDate = true;
        }
        else
        {
            GameTool.ReqRank(false);
            TMessage.Notify<ShowRankViewMsg>(null);
        }
    }

    private void OnSettingClick()
    {
        CheckGiveLandInfoViewOpen();
        HideFriendList();
        TMessage.Notify<ShowSettingsViewMsg>(null);
    }

    private void OnWarehouseClick()
    {
        CheckGiveLandInfoViewOpen();
        // 仓库
        HideFriendList();
        TMessage.Notify<ShowWarehouseViewMsg>(null);
    }

    private void OnShopClick()
    {
        CheckGiveLandInfoViewOpen();
        // 商店
        TMessage.Notify<ShowShopViewMsg>(null);
    }

    /// <summary>
    /// Hides the notice red dot as soon as the notice view is opened.
    /// </summary>
    private void announcementBtnClick()
    {
        HideFriendList();
        NoticeImag.gameObject.SetActive(false);
        // 公告界面
        TMessage.Notify<ShowNoticeViewMsg>(null);
    }

    /// <summary>
    /// Closes the land info view and clears the land selection before another screen opens.
    /// Clearing the flag makes later calls do nothing until that view opens again.
    /// </summary>
    private void CheckGiveLandInfoViewOpen()
    {
        if (UICache.showingGiveLandInfoView)
        {
            TMessage.Notify<HideGiveLandInfoViewMsg>(null);
            MonoSingleton<LandManager>.Instance.HideSelectLand();
            UICache.showingGiveLandInfoView = false;
        }
    }
    /// <summary>
    /// Sends the hide message only while the friend toggle is open.
    /// </summary>
    private void HideFriendList()
    {
        if (UICache.IsFriendToggle)
        {
            TMessage.Notify<HideFriendListViewMsg>(null);
        }
    }
    private void OnAddCoinClick()
    {
        HideFriendList();

        // A guest's first coin-button press each day opens the bind-account view, and later
        // presses open the shop. The daily check is keyed on the user's dbid plus a fixed suffix.
        if (GameService.state.loginType == LoginType.guest && MonoSingleton<GameTimeManager>.Instance.CheckIfFirstDoSthToday(UserInfo.instance.dbid.ToString() + "ShowBindAccountTipCoins"))
        {
            TMessage.Notify<ShowBindAccountViewMsg>(null);
        }
        else
        {
            TMessage.Notify<ShowShopViewMsg>(null);
        }
    }

    private void addAtmBtnClick()
    {
        HideFriendList();
        TMessage.Notify<ShowGetAtmViewMsg>(null);
    }

    private void OnaddEggClick()
    {
        HideFriendList();
        //点加号之后就久ã跳转到购买蛋的那个界面，
        TMessage.Notify<ShowBuyEggViewMsg>(null);
    }

    /// <summary>
    /// The profile editor opens only on the player's own farm. Pressing the icon while visiting
    /// does nothing.
    /// </summary>
    private void OnIconClick()
    {
        if (GameService.state.farmState == FarmState.self)
        {
            HideFriendList();
            TMessage.Notify<ShowModifyUserInfoViewMsg>(null);
        }
    }

    private void OnClickCompose()
    {
        CheckGiveLandInfoViewOpen();
        TMessage.Notify<ShowComposePetViewMsg>(null);
    }

    /// <summary>
    /// Only a missing app produces feedback, a toast. If the app is installed the click does
    /// nothing more.
    /// </summary>
    private void OnUGoGo()
    {
        if (!CheckUgogoInstalled())
        {
            ToastManager.Instance.ShowFormat("请尽快安装app哦！");
        }
    }

    /// <summary>
    /// Asks the Android activity through a Java call, so it depends on the activity's
    /// CheckUgogoInstalled method.
    /// </summary>
    public static bool CheckUgogoInstalled()
    {
        return Utils.currentActivity.Call<bool>("CheckUgogoInstalled");
    }
    #region Helpers

    private UserInfo userInfo
    {
        get { return UserInfo.instance; }
    }
    #endregion

    public void ShowMsg(UpdateMsgNum msg)
    {
        MessageNumCtrl();
    }

    /// <summary>
    /// Stores the unread count from the initial message in UICache, then redraws the badge.
    /// UpdateMsgNum redraws from UICache without changing it.
    /// </summary>
    private void MessageNumHandleManger(InitMsgNum msg)
    {
        UICache.msgCount = msg.ReadNum;
        MessageNumCtrl();
    }

    /// <summary>
    /// A count of 0 hides the badge and returns early. From 1 to 9 the number uses font size 24,
    /// and from 10 to 99 it uses 20. Above 99 it shows "99+" at size 20. For example, 7 gives "7"
    /// at 24, 42 gives "42" at 20, and 150 gives "99+".
    /// </summary>
    private void MessageNumCtrl()
    {
        if (UICache.msgCount != 0)
        {
            MsgImage.gameObject.SetActive(true);
        }
        else
        {
            MsgImage.gameObject.SetActive(false); return;
        }
        if (UICache.msgCount <= 99)
        {
            if (UICache.msgCount < 10)
            {
                MsgNumText.fontSize = 24;
            }
            else
            {
                MsgNumText.fontSize = 20;
            }
            MsgNumText.text = UICache.msgCount.ToString();
        }
        else
        {
            MsgNumText.fontSize = 20;
            MsgNumText.text = "99+";
        }
    }

    private void ChangeImage(UpdateWishImageMsg msg)
    {
        if (WishTreeModel.FreeLottoNum > 0)
        {
            WishImag.gameObject.SetActive(true);
        }
        else
        {
            WishImag.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The house red dot is shown only when the message's num is positive.
    /// </summary>
    private void SetActiveDian(UpdateHouseProMsg msg)
    {
        if (msg.num > 0)
        {
            HouseImag.gameObject.SetActive(true);
        }
        else
        {
            HouseImag.gameObject.SetActive(false);
        }
    }

    #region Unity's events

    /// <summary>
    /// Every bus listener, button handler and the user-info event added here is removed in
    /// OnDisable. That keeps a re-enabled view from receiving each message twice.
    /// </summary>
    protected override void OnEnable()
    {
        Debuger.Log("MainView Enable");

        UserInfo.onUserinfoChanged += OnUserInfoChange;
        
        // Show(false) runs before farmState is set back to self, so code called during Show still
        // sees the previous farm state.
        AddListener<ShowMainViewMsg>(msg =>
        {
            Show(false);

            GameService.state.farmState = FarmState.self;
        });
        AddListener<ShowFriendFarmMsg>(msg =>
        {
            Show(true, UICache.currVisitFriend);
        });
        AddListener<GoToFriendFarmMsg>(GoToFriendFarm);
        AddListener<HideFriendListViewMsg>(HideFriendListView);
        AddListener<ShakeTreeRespMsg>(OnShakeTreeRespMsg);
        AddListener<StoleTreeRespMsg>(OnStoleTreeRespMsg);
        AddListener<GoHomeMsg>(OnGoHomeMsg);
        AddListener<InitMsgNum>(MessageNumHandleManger);
        AddListener<UpdateMsgNum>(ShowMsg);
        AddListener<UpdeteFriendCoins>(GetFriendCoins);
        AddListener<UnReadFriendMsgCountMsg>(OnUnreadFriendMsgCountMsg);

        AddListener<UpdateWishImageMsg>(ChangeImage);
        AddListener<UpdateHouseProMsg>(SetActiveDian);

        AddButtonListener(guardianBtn, EmployGuardian);
        AddButtonListener(mapBtn, OnRankClick);
        AddButtonListener(activityBtn, activityBtnClick);
        AddButtonListener(goHomeBtn, GoHome);
        AddButtonListener(stoleAllBtn, StoleTree);
        AddButtonListener(msgBtn, OnMsgClick);
        AddButtonListener(ARBtn, OnARClick);
        AddButtonListener(settingBtn, OnSettingClick);
        AddButtonListener(warehouseBtn, OnWarehouseClick);
        AddButtonListener(shopBtn, OnShopClick);
        AddButtonListener(addCoinBtn, OnAddCoinClick);
        AddButtonListener(iconBtn, OnIconClick);
        AddButtonListener(ComposeBtn, OnClickCompose);
        AddButtonListener(uGoGoBtn, OnUGoGo);
        AddButtonListener(addeggBtn, OnaddEggClick);
        AddButtonListener(eggShopBtn, OnEggShopClick);
        AddButtonListener(announcementBtn, announcementBtnClick);
        AddButtonListener(friendBtn, OnFriendClick);
        AddButtonListener(addAtmBtn, addAtmBtnClick);
    }

    /// <summary>
    /// The two Show message listeners are lambdas and cannot be removed by reference, so all
    /// listeners of those types are removed instead. For eight buttons every click listener is
    /// removed, and for the others only this view's handler is removed.
    /// </summary>
    protected override void OnDisable()
    {
        RemoveAllListeners<ShowMainViewMsg>();
        RemoveAllListeners<ShowFriendFarmMsg>();
        RemoveListener<GoToFriendFarmMsg>(GoToFriendFarm);
        RemoveListener<HideFriendListViewMsg>(HideFriendListView);
        RemoveListener<ShakeTreeRespMsg>(OnShakeTreeRespMsg);
        RemoveListener<StoleTreeRespMsg>(OnStoleTreeRespMsg);
        RemoveListener<UpdateMsgNum>(ShowMsg);
        RemoveListener<GoHomeMsg>(OnGoHomeMsg);
        RemoveListener<UpdeteFriendCoins>(GetFriendCoins);
        RemoveListener<InitMsgNum>(MessageNumHandleManger);
        RemoveListener<UpdateWishImageMsg>(ChangeImage);
        RemoveListener<UnReadFriendMsgCountMsg>(OnUnreadFriendMsgCountMsg);
        RemoveListener<UpdateHouseProMsg>(SetActiveDian);

        UserInfo.onUserinfoChanged -= OnUserInfoChange;

        RemoveButtonAllListeners(guardianBtn);
        RemoveButtonAllListeners(mapBtn);
        RemoveButtonAllListeners(goHomeBtn);
        RemoveButtonAllListeners(msgBtn);
        RemoveButtonAllListeners(settingBtn);
        RemoveButtonAllListeners(warehouseBtn);
        RemoveButtonAllListeners(shopBtn);
        RemoveButtonAllListeners(ComposeBtn);

        RemoveButtonListener(stoleAllBtn, StoleTree);
        RemoveButtonListener(ARBtn, OnARClick);
        RemoveButtonListener(addCoinBtn, OnAddCoinClick);
        RemoveButtonListener(iconBtn, OnIconClick);
        RemoveButtonListener(activityBtn, activityBtnClick);
        RemoveButtonListener(uGoGoBtn, OnUGoGo);
        RemoveButtonListener(addeggBtn, OnaddEggClick);
        RemoveButtonListener(eggShopBtn, OnEggShopClick);
        RemoveButtonListener(announcementBtn, announcementBtnClick);
        RemoveButtonListener(friendBtn, OnFriendClick);
        RemoveButtonListener(addAtmBtn, addAtmBtnClick);
    }
    private void OnGUI()
    {
    }
    #endregion
}
