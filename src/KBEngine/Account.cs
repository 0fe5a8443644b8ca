/*
 * Turns server callbacks for the logged-in account entity into updates of UserInfo, StealManInfo,
 * ranking and award models, and into TMessage notifications for the UI. __init__ runs the login
 * sequence. It stores the entity's base call in the public static baseCall, then sends the land,
 * farm, task, rank and friend requests. onData and most currency callbacks check
 * GameService.state.farmState, so data received while another farm is shown does not overwrite the
 * player's own UserInfo. Result callbacks compare their status string with the success text and
 * mostly queue toasts through Loom.QueueOnMainThread. Ranking replies are merged into existing
 * models by uid and slot rather than replacing them.
 */
using CString.Scripts;
using CoreFramework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace KBEngine
{
    /// <summary>
    /// Client-side account entity: each override runs when the matching method arrives for this
    /// entity, and several handlers read or write shared static state in UserInfo, UICache,
    /// GameService and RankModel.
    /// </summary>
    public class Account : AccountBase
    {
        /// <summary>
        /// Static, so it is null until the first __init__ runs; onChangeName sends through it, and
        /// any code calling it before login would hit a null reference.
        /// </summary>
        public static EntityBaseEntityCall_AccountBase baseCall;

        /// <summary>
        /// Holds the nickname from before the latest successful rename; onChangeName uses it only
        /// to tell a first naming (empty old name) from a later rename.
        /// </summary>
        private string oldName;
        public Account()
        {
        }

        /// <summary>
        /// Login sequence, run once the entity is created; the order matters because baseCall must
        /// be set before any request below is sent.
        /// </summary>
        public override void __init__()
        {
            // For guest logins, the server-side username is saved as the guest account so it
            // persists in GameService.data; onBindAccount clears it again once the guest account
            // is bound.
            if (GameService.state.loginType == LoginType.guest)
            {
                GameService.data.guestAccount = KBEngineApp.app.username;
                GameService.data.Save();
            }

            // Resets the kicked flag before the login event goes out, so listeners of
            // onLoginSuccessfully see a clean state.
            UICache.isKicked = false;
            Event.fireOut("onLoginSuccessfully", KBEngineApp.app.entity_uuid, this.id, this);

            Debuger.Log("remove models:" + Model.GetAll<LandModel>().Count);
            Debuger.LogFormat("Account00 __init__  username:{0} logintType:{1} UserInfo.instance null:{2} Time:{3}", KBEngineApp.app.username, GameService.state.loginType, UserInfo.instance == null, Time.time);

            // Applies the locally stored scene skin before UserInfo models are cleared and before
            // any server data arrives.
            getSkin();

            // Removes all UserInfo models, so the user data used afterwards comes from callbacks
            // that follow, such as onData.
            Model.DeleteAll<UserInfo>();
            GameTool.IsInitMessage = false;
            // Must come before the reqAllLandInfo, reqAllFarmInfo, reqTaskList and
            // reqFriendApplyList calls below, which all go through Account.baseCall.
            Account.baseCall = this.baseEntityCall;
            // GameInitMsg goes out before land, feet and item models are created, and before any
            // request is sent.
            TMessage.Notify(null as GameInitMsg, true);
            GameTool.InitLand();
            GameTool.InitFeet();
            // Item models are built for the player's own farm state, ahead of the land and farm
            // info requests whose replies would use them.
            GameTool.CreateItemModelFromItemDesc(FarmState.self);

            Account.baseCall.Land.reqAllLandInfo(0);
            Account.baseCall.Farm.reqAllFarmInfo(0);

            // The main view is shown and isLogin set before the remaining requests, so their
            // replies arrive with the main UI already up.
            TMessage.Notify(null as ShowMainViewMsg, false);
            GameService.state.isLogin = true;
            // Hides a prompt left open from the login flow, if one is showing.
            if (MonoSingleton<PromptManager>.Instance.isShow)
            {
                MonoSingleton<PromptManager>.Instance.Hide();
            }

            Account.baseCall.Task.reqTaskList();

            // Requests ranking data; the replies come back through onTotalRank, onTotalself,
            // onWeekRank and onWeekself.
            GameTool.ReqRank(true);
            //加载任务排行榜  

            Account.baseCall.Friends.reqFriendApplyList();
        }

        /// <summary>
        /// Reads a JSON UserOtherData record from PlayerPrefs keyed by the user account's string
        /// form; if the key is missing or empty, nothing happens and the default background stays.
        /// </summary>
        private void getSkin()
        {
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString(GameService.data.userAccount.ToString())))
            {
                UserOtherData userOtherData = JsonUtility.FromJson<UserOtherData>(PlayerPrefs.GetString(GameService.data.userAccount.ToString()));
                Debuger.Log("userOtherData.SkinItemId=" + userOtherData.SkinItemId);
                // Looks up the item description for the stored SkinItemId and tells the scene to
                // switch its background to it.
                TMessage.Notify(new ChangedSceneBgMsg { itemInfo = ItemDesc.GetItemDescByItemId(userOtherData.SkinItemId) });

            }
        }

        /// <summary>
        /// Receives full account data; arg1 and arg2 are passed on unchanged to whichever info
        /// object matches the current farm state.
        /// </summary>
        public override void onData(ACCOUNT_DATA arg1, ulong arg2)
        {
            Debuger.LogFormat("onData(), UserInfo.instance null:{0} count:{1} arg2:{2} Time:{3} farState:{4}", UserInfo.instance == null, Model.GetAll<UserInfo>().Count, arg2, Time.time, GameService.state.farmState);
            // When another player's farm is shown, the data describes that player, so it goes into
            // StealManInfo and only the friend coin display is updated.
            if (GameService.state.farmState != FarmState.self)//去别人农场
            {
                StealManInfo.GenInstanceFromData(arg1, arg2);
                TMessage.Notify(new UpdeteFriendCoins { CoinNum = StealManInfo.instance.coins });
                Debuger.Log("去好友家刷钱");

            }
            else//本人农场
            {
                Debuger.Log("获取最新用户信息");
                // On the player's own farm, UserInfo.instance is refreshed from the data and then
                // checked for first-login setup.
                UserInfo.GenInstanceFromData(UserInfo.instance, arg1, arg2);
                CheckFirstConfig();
            }

            Debuger.LogFormat("userinfo.Instance first null:{0} count:{1}", UserInfo.instance == null, Model.GetAll<UserInfo>().Count);
        }
        /// <summary>
        /// Shorthand for UserInfo.instance, used only in the first-login log.
        /// </summary>
        UserInfo userInfo { get { return UserInfo.instance; } }
        /// <summary>
        /// Opens the first-login configuration view when the server marks this as a first login;
        /// onChangeName later hides that view after the first naming.
        /// </summary>
        private void CheckFirstConfig()
        {
            bool val = UserInfo.instance.firstLogin;
            if (val)
            {
                Debuger.LogFormat("isFirstLogin!!  nicknameNULL:{0} genderNull:{1}", userInfo.nickname.IsNullOrEmpty(), userInfo.gender == Gender.none);
                TMessage.Notify(null as ShowFirstLoginConfigViewMsg, true);
            }
        }
        /// <summary>
        /// arg1 is the server's status text: it equals the success string on success, and otherwise
        /// it is shown to the player directly as the error toast.
        /// </summary>
        public override void onBindAccount(string arg1)
        {
            Debuger.Log("onBindAccount:" + arg1);
            if (arg1 == "成功")
            {
                Loom.QueueOnMainThread((Action)delegate ()
                {
                    UIViewSingleton<ToastManager>.Instance.Show("账号绑定成功");
                }, 0f);
                // After a successful bind, the client goes back to login, and the stored guest
                // account is cleared and saved so it is not offered again.
                TMessage.Notify(null as BackLoginMsg);
                GameService.data.guestAccount = string.Empty;
                GameService.data.Save();
            }
            else
            {
                Loom.QueueOnMainThread((Action)delegate ()
                {
                    UIViewSingleton<ToastManager>.Instance.Show(arg1);
                }, 0f);
                // On failure, both the settings view and the bind view are closed after the error
                // toast is queued.
                TMessage.Notify(null as HideSettingViewMsg);
                TMessage.Notify(null as HideBindAccountViewMsg);
            }
        }

        /// <summary>
        /// The whole handler is queued onto the main thread, so UserInfo is updated there and not
        /// on the network callback's thread.
        /// </summary>
        public override void onChangeData(string arg1, ACCOUNT_DATA arg2, byte arg3)
        {
            Debuger.LogFormat("OnChangeData  {0}  ", arg1);
            Loom.QueueOnMainThread((Action)delegate ()
            {
                if (arg1 == "成功")
                {
                    // An arg3 of 1 suppresses the success toast; onChangeName's follow-up
                    // reqChangeData after a first naming also passes 1 as its last argument.
                    if (arg3 != 1)
                    {
                        UIViewSingleton<ToastManager>.Instance.Show("修改信息成功！");
                    }
                    // Refreshes UserInfo.instance from the changed data, then raises the change
                    // notification so views reread it.
                    UserInfo.GenInstanceFromData(UserInfo.instance, arg2);
                    UserInfo.onUserinfoChanged();
                }
                else
                {
                    Loom.QueueOnMainThread((Action)delegate ()
                    {
                        UIViewSingleton<ToastManager>.Instance.Show(arg1);
                    }, 0f);
                }
            }, 0f);
        }

        /// <summary>
        /// arg2 is the new nickname; it is written into UserInfo only when arg1 equals the success
        /// string.
        /// </summary>
        public override void onChangeName(string arg1, string arg2)
        {
            if (arg1 == "成功")
            {
                // The previous nickname must be captured before the assignment below overwrites
                // it.
                oldName = UserInfo.instance.nickname;
                UserInfo.instance.nickname = arg2;
                UserInfo.onUserinfoChanged();
                // An empty previous nickname means this was the first naming during first-login
                // setup: the setup view is closed and the gender chosen there (UICache.gender) is
                // sent with reqChangeData.
                if (oldName.IsNullOrEmpty())
                {
                    UIViewSingleton<ToastManager>.Instance.Show("取名成功！");
                    TMessage.Notify(null as HideFirstLoginConfigViewMsg);
                    baseCall.reqChangeData(UICache.gender, 1u, 1);
                }
                else
                {
                    UIViewSingleton<ToastManager>.Instance.Show("恭喜改名成功！");
                }
            }
            else
            {
                Loom.QueueOnMainThread((Action)delegate ()
                {
                    UIViewSingleton<ToastManager>.Instance.Show(arg1);
                }, 0f);
            }
        }


        /// <summary>
        /// Unlike the other currency handlers, this writes coins without checking farmState, and it
        /// casts the converted value to long.
        /// </summary>
        public override void onMoney(ulong arg1)
        {
            // The stored value is whatever GameTool.ChangeMonkeyValue returns for the raw server
            // amount; each currency handler passes its own first argument.
            UserInfo.instance.coins = (long)GameTool.ChangeMonkeyValue(1, arg1);//银币
            Debuger.Log("onMoneyarg1:" + arg1 + "UserInfo.instance.coins=" + UserInfo.instance.coins);
        }

        public override void onDiamond(ulong arg1)
        {
            Debuger.Log("onDiamond:" + arg1);
            // Only updates while the player's own farm is shown, so amounts received while another
            // farm is shown never reach UserInfo.
            if (GameService.state.farmState == FarmState.self)
            {
                UserInfo.instance.diamonds = GameTool.ChangeMonkeyValue(2, arg1);//金币 就是金刚石
            }
        }

        public override void onEglod(ulong arg1)
        {
            Debuger.Log("onEGlod:" + arg1);
            // Same farmState guard as onDiamond, so values arriving while another farm is shown
            // are dropped.
            if (GameService.state.farmState == FarmState.self)
            {
                UserInfo.instance.eCoins = GameTool.ChangeMonkeyValue(4, arg1);//宇宙币
            }
        }

        public override void onKglod(ulong arg1)
        {
            Debuger.Log("onKGlod:" + arg1);//原
            // Same farmState guard; the result is stored in UserInfo.yuan.
            if (GameService.state.farmState == FarmState.self)
            {
                UserInfo.instance.yuan = GameTool.ChangeMonkeyValue(3, arg1);//金币
            }
        }

        public override void onJiDang(ulong arg1)
        {
            Debuger.Log("onJiDang:" + arg1);
            // Same farmState guard; the result is stored in UserInfo.eggs.
            if (GameService.state.farmState == FarmState.self)
            {
                UserInfo.instance.eggs = GameTool.ChangeMonkeyValue(6, arg1);

            }
        }

        public override void onATM(ulong arg1)
        {
            Debuger.Log("onATM:" + arg1);
            // Same farmState guard; the result is stored in UserInfo.atms.
            if (GameService.state.farmState == FarmState.self)
            {
                UserInfo.instance.atms = GameTool.ChangeMonkeyValue(7, arg1);
            }
        }

        /// <summary>
        /// Both branches hide the communication spinner, so a failed withdrawal also releases the
        /// waiting UI.
        /// </summary>
        public override void onATMRecharge(string arg1)
        {
            Debuger.Log("onATMRecharge:" + arg1);
            if (arg1 == "成功")
            {
                // On success, the ATM view is refreshed before the spinner is hidden and the toast
                // is queued.
                TMessage.Notify(null as UpdateGetAtmViewMsg);
                TMessage.Notify(null as HideComunicationSpinMsg);
                Loom.QueueOnMainThread((Action)delegate ()
                {
                    UIViewSingleton<ToastManager>.Instance.Show("ATM货币提取成功");
                }, 0f);
            }
            else
            {
                TMessage.Notify(null as HideComunicationSpinMsg);
                Loom.QueueOnMainThread((Action)delegate ()
                {
                    UIViewSingleton<ToastManager>.Instance.Show(arg1);
                }, 0f);
            }
        }

        /// <summary>
        /// On success, only the shop egg view is refreshed and no toast is shown; on failure, the
        /// server text becomes the toast.
        /// </summary>
        public override void onJiDangRecharge(string arg1)
        {
            Debuger.Log("onJiDangRecharge:" + arg1);
            if (arg1 == "成功")
            {
                TMessage.Notify(null as UpdataShopEggViewMsg);
            }
            else
            {
                Loom.QueueOnMainThread((Action)delegate ()
                {
                    UIViewSingleton<ToastManager>.Instance.Show(arg1);
                }, 0f);
            }
        }

        public override void OnBattleResult(sbyte arg1)
        {
        }

        public override void OnDelCarErr(byte arg1)
        {
        }
        public override void OnGetKz(CARD_GROUP arg1)
        {
        }
        public override void OnMarcherSum(long arg1)
        {
        }
        public override void battleResultClientDisplay(int arg1, int arg2)
        {
        }

        public override void gotoMain()
        {
        }

        public override void onAccountCardData(CARD_INFOS_LIST arg1)
        {
        }

        public override void onAddCardGroup(string arg1)
        {
        }

        public override void onChangeAvatar(string arg1)
        {
        }

        public override void onGetPlayerSum(long arg1)
        {
        }

        public override void onInf(string arg1)
        {
        }

        public override void onInitBattleField()
        {
        }

        public override void onMarchMsg(string arg1)
        {
        }

        public override void onOpeningPackResult(OPEN_PACK_DATA arg1, OPEN_PACK_NAME_DATA arg2)
        {
        }

        public override void onRemoveAvatar(string arg1)
        {
        }

        public override void onReqAvatarList(AVATAR_INFOS_LIST arg1)
        {
        }

        public override void onbuycard(byte arg1)
        {
        }



        /// <summary>
        /// Not an override; it only logs when it is called.
        /// </summary>
        public void onLoginFailed()
        {
            Debuger.Log("===>onLoginFailed");
        }

        public override void OnAddCardGroup(string arg1)
        {
        }

        /// <summary>
        /// Merges one page of the all-time ranking for category arg1 into the total-tab models;
        /// arg2 holds the entries and arg3 decides whether the view is told to redraw.
        /// </summary>
        public override void onTotalRank(string arg1, List<RANK_INFO> arg2, byte arg3)
        {
            Debuger.Log("结束时间onTotalRank=" + DateTime.Now);
            Debug.Log("onTotalRank" + arg1 + arg2.Count);
            // A single entry with score 0 is treated as an empty ranking and ignored, so no models
            // change and no redraw is sent; an empty list falls through and simply updates
            // nothing.
            if (arg2.Count == 1 && arg2[0].score == 0)
            {
                return;
            }
            // Selects which default tab the redraw message names; an unknown category leaves it at
            // dim and touches no models.
            RankDefaultTab rank = RankDefaultTab.dim;
            switch (arg1)
            {
                case "Diamond":
                    rank = RankDefaultTab.dim;
                    // Entries are matched on uid within the ordinary (putong) rows of the total
                    // tab. Example: for "Diamond" with uids A, B and C where only B already has a
                    // model, B is refreshed and notified, and A and C get new RankDimModel
                    // instances that are refreshed without their own NotifyChange.
                    arg2.ForEach(date =>
                      {
                          if (RankModel.All<RankDimModel>(RankTypeTab.total).Exists(info => info.uid == date.uid && info.rankMyWeek == RankMyWeek.putong))
                          {
                              var model = RankModel.All<RankDimModel>(RankTypeTab.total).Find(x => x.uid == date.uid && x.rankMyWeek == RankMyWeek.putong);
                              model.Refresh(date, RankTypeTab.total, RankMyWeek.putong);
                              model.NotifyChange(NotifyViewType.update);
                          }
                          else
                          {
                              RankDimModel model = new RankDimModel();
                              model.Refresh(date, RankTypeTab.total, RankMyWeek.putong);
                          }
                      });
                    break;
                case "Pet":
                    rank = RankDefaultTab.pet;
                    // Same merge as the Diamond branch, applied to RankPetModel rows.
                    arg2.ForEach(date =>
                    {
                        if (RankModel.All<RankPetModel>(RankTypeTab.total).Exists(info => info.uid == date.uid && info.rankMyWeek == RankMyWeek.putong))
                        {
                            var model = RankModel.All<RankPetModel>(RankTypeTab.total).Find(x => x.uid == date.uid && x.rankMyWeek == RankMyWeek.putong);
                            model.Refresh(date, RankTypeTab.total, RankMyWeek.putong);
                            model.NotifyChange(NotifyViewType.update);
                        }
                        else
                        {
                      
                            RankPetModel model = new RankPetModel();
                            model.Refresh(date, RankTypeTab.total, RankMyWeek.putong);
                        }
                    });
                    break;
                case "Money":
                    rank = RankDefaultTab.coin;
                    // Same merge as the Diamond branch, applied to RankCoinModel rows.
                    arg2.ForEach(date =>
                    {
                        if (RankModel.All<RankCoinModel>(RankTypeTab.total).Exists(info => info.uid == date.uid && info.rankMyWeek == RankMyWeek.putong))
                        {
                            var model = RankModel.All<RankCoinModel>(RankTypeTab.total).Find(x => x.uid == date.uid && x.rankMyWeek == RankMyWeek.putong);
                            model.Refresh(date, RankTypeTab.total, RankMyWeek.putong);
                            model.NotifyChange(NotifyViewType.update);
                        }
                        else
                        {
                            RankCoinModel model = new RankCoinModel();
                            model.Refresh(date, RankTypeTab.total, RankMyWeek.putong);
                        }
                    });
                    break;
                case "Eglod":
                    rank = RankDefaultTab.ecoin;
                    // Same merge as the Diamond branch, applied to RankEcoinModel rows.
                    arg2.ForEach(date =>
                    {
                        if (RankModel.All<RankEcoinModel>(RankTypeTab.total).Exists(info => info.uid == date.uid && info.rankMyWeek == RankMyWeek.putong))
                        {
                            var model = RankModel.All<RankEcoinModel>(RankTypeTab.total).Find(x => x.uid == date.uid && x.rankMyWeek == RankMyWeek.putong);
                            model.Refresh(date, RankTypeTab.total, RankMyWeek.putong);
                            model.NotifyChange(NotifyViewType.update);
                        }
                        else
                        {
                            RankEcoinModel model = new RankEcoinModel();
                            model.Refresh(date, RankTypeTab.total, RankMyWeek.putong);
                        }
                    });
                    break;
                default:
                    rank = RankDefaultTab.dim;
                    break;
            }
            // Views receive UpdateRankModel only when arg3 is 1; for any other value the models
            // are updated silently.
            if (arg3 == 1)
            {

                TMessage.Notify(new UpdateRankModel { rankDefault = rank, rankType = RankTypeTab.total });
            }
        }
        /// <summary>
        /// Receives the player's own all-time position: arg2 is the rank, arg3 the score, arg4 the
        /// name and arg5 a timestamp kept as the ranking's update time.
        /// </summary>
        public override void onTotalself(string arg1, uint arg2, uint arg3, string arg4, uint arg5)
        {
            Debuger.Log("结束时间=onTotalself" + DateTime.Now);

            Debug.LogFormat("onTotalself:ar1={0},arg2={1},arg3={2},arg4={3},arg5={4}", arg1, arg2, arg3, arg4, arg5);
            Debug.Log("onTotalself:刷新时间=" + Utils.TimestampToDateTime(arg5));
            // The timestamp is stored as an int in UICache.RankUpdateTime; the log line above only
            // formats it through Utils.TimestampToDateTime.
            UICache.RankUpdateTime = (int)arg5;
            // The built RANK_INFO leaves uid unset; the player's row is found by its now slot, not
            // by uid.
            RANK_INFO info = new RANK_INFO();
            info.rank = arg2;
            info.score = arg3;
            info.playerName = arg4;
            switch (arg1)
            {
                case "Diamond":
                    // The total tab holds at most one row in the now slot per category: if it
                    // exists it is refreshed, otherwise a new model is made and refreshed.
                    if (RankModel.All<RankDimModel>(RankTypeTab.total).Exists(x => x.rankMyWeek == RankMyWeek.now))
                    {
                        RankModel.All<RankDimModel>(RankTypeTab.total).Find(x => x.rankMyWeek == RankMyWeek.now).Refresh(info, RankTypeTab.total, RankMyWeek.now);
                        // A redraw is requested only when the total tab is the one currently
                        // toggled in RankModel.ToggleStatRankTab.
                        if (RankModel.ToggleStatRankTab == RankTypeTab.total)
                        {
                            RankModel.All<RankDimModel>(RankTypeTab.total).Find(x => x.rankMyWeek == RankMyWeek.now).NotifyChange(NotifyViewType.update);
                        }
                    }
                    else
                    {
                        RankDimModel model = new RankDimModel();
                        model.Refresh(info, RankTypeTab.total, RankMyWeek.now);
                    }
                    break;
                case "Pet":
                    // Same handling as the Diamond branch, for the pet category.
                    if (RankModel.All<RankPetModel>(RankTypeTab.total).Exists(x => x.rankMyWeek == RankMyWeek.now))
                    {
                        RankModel.All<RankPetModel>(RankTypeTab.total).Find(x => x.rankMyWeek == RankMyWeek.now).Refresh(info, RankTypeTab.total, RankMyWeek.now);
                        if (RankModel.ToggleStatRankTab == RankTypeTab.total)
                        {
                            RankModel.All<RankPetModel>(RankTypeTab.total).Find(x => x.rankMyWeek == RankMyWeek.now).NotifyChange(NotifyViewType.update);
                        }
                    }
                    else
                    {
                        RankPetModel model = new RankPetModel();
                        model.Refresh(info, RankTypeTab.total, RankMyWeek.now);
                    }
                    break;
                case "Money":
                    // Same handling as the Diamond branch, for the coin category.
                    if (RankModel.All<RankCoinModel>(RankTypeTab.total).Exists(x => x.rankMyWeek == RankMyWeek.now))
                    {
                        RankModel.All<RankCoinModel>(RankTypeTab.total).Find(x => x.rankMyWeek == RankMyWeek.now).Refresh(info, RankTypeTab.total, RankMyWeek.now);
                        if (RankModel.ToggleStatRankTab == RankTypeTab.total)
                        {
                            RankModel.All<RankCoinModel>(RankTypeTab.total).Find(x => x.rankMyWeek == RankMyWeek.now).NotifyChange(NotifyViewType.update);
                        }
                    }
                    else
                    {
                        RankCoinModel model = new RankCoinModel();
                        model.Refresh(info, RankTypeTab.total, RankMyWeek.now);
                    }
                    break;
                case "Eglod":
                    // Same handling as the Diamond branch, for the ecoin category.
                    if (RankModel.All<RankEcoinModel>(RankTypeTab.total).Exists(x => x.rankMyWeek == RankMyWeek.now))
                    {
                        RankModel.All<RankEcoinModel>(RankTypeTab.total).Find(x => x.rankMyWeek == RankMyWeek.now).Refresh(info, RankTypeTab.total, RankMyWeek.now);
                        if (RankModel.ToggleStatRankTab == RankTypeTab.total)
                        {
                            RankModel.All<RankEcoinModel>(RankTypeTab.total).Find(x => x.rankMyWeek == RankMyWeek.now).NotifyChange(NotifyViewType.update);
                        }
                    }
                    else
                    {
                        RankEcoinModel model = new RankEcoinModel();
                        model.Refresh(info, RankTypeTab.total, RankMyWeek.now);
                    }
                    break;
                default:
                    break;
            }
        }
        List<RANK_INFO> rANK_INFOs()
        {
            List<RANK_INFO> list = new List<RANK_INFO>();
            for (int i = 0; i < UnityEngine.Random.Range(50, 101); i++)
            {
                RANK_INFO info = new RANK_INFO();
                info.uid = "sad";
                info.rank = (uint)i;
                info.score = (uint)i++;
                info.playerName = "player01";
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// Weekly version of onTotalRank: it merges entries into the week-tab putong rows by uid,
        /// and it also closes the waiting spinner and opens the rank view when a refresh requested
        /// through UICache.IsUpdateDate completes.
        /// </summary>
        public override void onWeekRank(string arg1, List<RANK_INFO> arg2, byte arg3)
        {
            Debug.Log("onWeekRank" + arg1 + arg2.Count);
            Debuger.Log("结束时间=onWeekRank" + System.DateTime.Now);
            // For the placeholder reply (one entry with score 0), the rank view is still opened
            // when a refresh is pending and arg3 is 1, so the spinner is not left up for an empty
            // week.
            if (arg2.Count == 1 && arg2[0].score == 0)
            {
                if (UICache.IsUpdateDate && arg3 == 1)
                {
                    // IsUpdateDate is cleared before the view is shown, so only the first
                    // qualifying reply opens the rank view.
                    UICache.IsUpdateDate = false;
                    TMessage.Notify(null as HideComunicationSpinMsg);
                    TMessage.Notify(null as ShowRankViewMsg);
                }
                return;
            }
            RankDefaultTab rank = RankDefaultTab.dim;
            switch (arg1)
            {
                case "Diamond":
                    rank = RankDefaultTab.dim;
                    // Same uid-and-putong merge as onTotalRank, but against RankTypeTab.week
                    // models.
                    arg2.ForEach(date =>
                    {
                        if (RankModel.All<RankDimModel>(RankTypeTab.week).Exists(info => info.uid == date.uid && info.rankMyWeek == RankMyWeek.putong))
                        {
                            var model = RankModel.All<RankDimModel>(RankTypeTab.week).Find(x => x.uid == date.uid && x.rankMyWeek == RankMyWeek.putong);
                            model.Refresh(date, RankTypeTab.week, RankMyWeek.putong);
                            model.NotifyChange(NotifyViewType.update);
                        }
                        else
                        {
                            RankDimModel model = new RankDimModel();
                            model.Refresh(date, RankTypeTab.week, RankMyWeek.putong);
                        }
                    });
                    break;
                case "Pet":
                    rank = RankDefaultTab.pet;
                    // Same weekly merge, applied to RankPetModel rows.
                    arg2.ForEach(date =>
                    {
                        if (RankModel.All<RankPetModel>(RankTypeTab.week).Exists(info => info.uid == date.uid && info.rankMyWeek == RankMyWeek.putong))
                        {
                            var model = RankModel.All<RankPetModel>(RankTypeTab.week).Find(x => x.uid == date.uid && x.rankMyWeek == RankMyWeek.putong);
                            model.Refresh(date, RankTypeTab.week, RankMyWeek.putong);
                            model.NotifyChange(NotifyViewType.update);
                        }
                        else
                        {
                            RankPetModel model = new RankPetModel();
                            model.Refresh(date, RankTypeTab.week, RankMyWeek.putong);
                        }
                    });
                    break;
                case "Money":
                    rank = RankDefaultTab.coin;
                    // Same weekly merge, applied to RankCoinModel rows.
                    arg2.ForEach(date =>
                    {
                        if (RankModel.All<RankCoinModel>(RankTypeTab.week).Exists(info => info.uid == date.uid && info.rankMyWeek == RankMyWeek.putong))
                        {
                            var model = RankModel.All<RankCoinModel>(RankTypeTab.week).Find(x => x.uid == date.uid && x.rankMyWeek == RankMyWeek.putong);
                            model.Refresh(date, RankTypeTab.week, RankMyWeek.putong);
                            model.NotifyChange(NotifyViewType.update);
                        }
                        else
                        {
                            RankCoinModel model = new RankCoinModel();
                            model.Refresh(date, RankTypeTab.week, RankMyWeek.putong);
                        }
                    });
                    break;
                case "Eglod":
                    rank = RankDefaultTab.ecoin;
                    // Same weekly merge, applied to RankEcoinModel rows.
                    arg2.ForEach(date =>
                    {
                        if (RankModel.All<RankEcoinModel>(RankTypeTab.week).Exists(info => info.uid == date.uid && info.rankMyWeek == RankMyWeek.putong))
                        {
                            var model = RankModel.All<RankEcoinModel>(RankTypeTab.week).Find(x => x.uid == date.uid && x.rankMyWeek == RankMyWeek.putong);
                            model.Refresh(date, RankTypeTab.week, RankMyWeek.putong);
                            model.NotifyChange(NotifyViewType.update);
                        }
                        else
                        {
                            RankEcoinModel model = new RankEcoinModel();
                            model.Refresh(date, RankTypeTab.week, RankMyWeek.putong);
                        }
                    });
                    break;
                default:
                    rank = RankDefaultTab.dim;
                    break;
            }
            // When arg3 is 1, a pending refresh first opens the rank view, and then
            // UpdateRankModel tells it which weekly tab to show.
            if (arg3 == 1)
            {
                Debuger.LogFormat("IsUpdateDate={0}", UICache.IsUpdateDate);
                if (UICache.IsUpdateDate)
                {
                    UICache.IsUpdateDate = false;
                    TMessage.Notify(null as HideComunicationSpinMsg);
                    TMessage.Notify(null as ShowRankViewMsg);
                }
                TMessage.Notify(new UpdateRankModel { rankDefault = rank, rankType = RankTypeTab.week });

            }
        }
        /// <summary>
        /// Receives the player's own weekly records for category arg1; each record's type string
        /// picks the slot it fills.
        /// </summary>
        public override void onWeekself(string arg1, List<RANK_RECORD> arg2)
        {
            // Declared outside the lambda and set for each record before the Exists and Find
            // predicates read it; because ForEach runs one record at a time, those predicates
            // always see the slot chosen for the current record.
            RankMyWeek rankMy;

            Debuger.Log("onWeekself" + arg2.Count);
            for (int i = 0; i < arg2.Count; i++)
            {
                Debug.LogFormat("onWeekself:ar1={0},当前排名={1},当前分数={2},当前称号={3},arg2.count={4}", arg1, arg2[i].rank, arg2[i].score, arg2[i].title, arg2.Count);
            }


            arg2.ForEach(info =>
            {
                // "当前" maps to the now slot and "上周" to the next slot; any other type, including
                // an empty one, maps to the nice slot.
                if (info.type == "当前")
                {
                    rankMy = RankMyWeek.now;
                }
                else if (info.type == "上周")
                {
                    rankMy = RankMyWeek.next;
                }
                else
                {
                    rankMy = RankMyWeek.nice;
                }
                switch (arg1)
                {
                    case "Diamond":
                        // Refresh is called without a slot argument here, unlike onTotalself; the
                        // existing model is found by slot, and a missing one is created and
                        // refreshed.
                        if (RankModel.All<RankDimModel>(RankTypeTab.week).Exists(model => model.rankMyWeek == rankMy))
                        {
                            RankModel.All<RankDimModel>(RankTypeTab.week).Find(x => x.rankMyWeek == rankMy).Refresh(info, RankTypeTab.week);
                            // As in onTotalself, a redraw is requested only when the week tab is
                            // the one currently toggled.
                            if (RankModel.ToggleStatRankTab == RankTypeTab.week)
                            {
                                RankModel.All<RankDimModel>(RankTypeTab.week).Find(x => x.rankMyWeek == rankMy).NotifyChange(NotifyViewType.update);
                            }
                        }
                        else
                        {
                            RankDimModel model = new RankDimModel();
                            model.Refresh(info, RankTypeTab.week);
                        }
                        break;
                    case "Pet":
                        // Same slot handling as the Diamond branch, for the pet category.
                        if (RankModel.All<RankPetModel>(RankTypeTab.week).Exists(model => model.rankMyWeek == rankMy))
                        {
                            RankModel.All<RankPetModel>(RankTypeTab.week).Find(x => x.rankMyWeek == rankMy).Refresh(info, RankTypeTab.week);
                            if (RankModel.ToggleStatRankTab == RankTypeTab.week)
                            {
                                RankModel.All<RankPetModel>(RankTypeTab.week).Find(x => x.rankMyWeek == rankMy).NotifyChange(NotifyViewType.update);
                            }
                        }
                        else
                        {
                            RankPetModel model = new RankPetModel();
                            model.Refresh(info, RankTypeTab.week);
                        }
                        break;
                    case "Money":
                        // Same slot handling as the Diamond branch, for the coin category.
                        if (RankModel.All<RankCoinModel>(RankTypeTab.week).Exists(model => model.rankMyWeek == rankMy))
                        {
                            RankModel.All<RankCoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == rankMy).Refresh(info, RankTypeTab.week);
                            if (RankModel.ToggleStatRankTab == RankTypeTab.week)
                            {
                                RankModel.All<RankCoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == rankMy).NotifyChange(NotifyViewType.update);
                            }
                        }
                        else
                        {
                            RankCoinModel model = new RankCoinModel();
                            model.Refresh(info, RankTypeTab.week);
                        }
                        break;
                    case "Eglod":
                        // Same slot handling as the Diamond branch, for the ecoin category.
                        if (RankModel.All<RankEcoinModel>(RankTypeTab.week).Exists(model => model.rankMyWeek == rankMy))
                        {
                            RankModel.All<RankEcoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == rankMy).Refresh(info, RankTypeTab.week);
                            if (RankModel.ToggleStatRankTab == RankTypeTab.week)
                            {
                                RankModel.All<RankEcoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == rankMy).NotifyChange(NotifyViewType.update);
                            }
                        }
                        else
                        {
                            RankEcoinModel model = new RankEcoinModel();
                            model.Refresh(info, RankTypeTab.week);
                        }
                        break;
                    default:
                        break;
                }
            });



        }
        /// <summary>
        /// Creates a RankAwardModel for each award in arg1 and shows the award view if any award
        /// model exists; arg2 sets the double-week flag.
        /// </summary>
        public override void onRankAward(List<RANK_AWARD> arg1, byte arg2)
        {
            Debuger.LogFormat("onRankAward={0},arg2={1}", arg1.Count, arg2);

            // arg2 of 0 sets isDoubleWeek to true, and any other value sets it to false.
            RankModel.isDoubleWeek = arg2 == (byte)0;

            arg1.ForEach(info =>
            {
                Debuger.LogFormat("onRankAward_Info.Type={0},onRankAward_Info.award={1}", info.Type, info.award);
                // A list holding only one entry with an empty Type counts as no awards; the return
                // only skips that entry inside the ForEach.
                if (arg1.Count == 1 && string.IsNullOrEmpty(info.Type))
                {
                    return;
                }
                RankAwardModel model = new RankAwardModel();
                model.Refresh(info);
            });

            // The check counts RankAwardModel.All() rather than this call's list, so the view is
            // shown whenever any award model exists after the loop.
            if (RankAwardModel.All().Count != 0)
            { //如果有实体
                TMessage.Notify(null as ShowRankAwardViewMsg);
            }


        }
    }
}
