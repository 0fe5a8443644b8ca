/*
 * Handles server callbacks for the friend system and turns each payload into local model changes
 * and framework notifications. Paged lists (friend messages and friends) are buffered across calls
 * until the completion flag equals 1, then reconciled against the stored models: missing entries
 * are added, stale ones deleted, and the buffer is cleared. Steal, tree-shake and system-message
 * callbacks update shared UICache and GameService state and show prompts or toasts queued through
 * Loom.QueueOnMainThread. onSysMessage does nothing until onAllSysMessage has received the batch
 * named "管家日志", which sets GameTool.IsInitMessage.
 */
namespace KBEngine
{
    using System.Collections.Generic;
    using UnityEngine;
    using System.Linq;

    public class Friends : FriendsBase
    {
        /// <summary>
        /// Buffer that collects friend-message pages across onFriendMessageList calls;
        /// RefreshMessageListInner reads it and then empties it.
        /// </summary>
        List<FRIEND_INFO2> friendMessageList = new List<FRIEND_INFO2>();
        /// <summary>
        /// Appends every entry of the page to the buffer, and reconciles only when arg2 equals 1.
        /// Any other value means more pages follow, so the models are left untouched until then.
        /// </summary>
        public override void onFriendMessageList(List<FRIEND_INFO2> arg1, byte arg2)
        {
            Debuger.LogFormat("onFriendMessageList() count:{0} complete:{1}", arg1.Count, arg2);
            arg1.ForEach((info) =>
            {
                Debug.Log(info.ToLongStr());
                friendMessageList.Add(info);
            });
            if (arg2 == 1)
            {
                RefreshMessageListInner();
            }
        }
        /// <summary>
        /// Runs the reconciliation in two passes. The first pass announces a new model for each
        /// buffered entry whose DBID has no stored FriendMessageModel. The second pass deletes each
        /// stored model whose dbid is absent from the buffer. Example: stored {1,2} and buffered
        /// {2,3} gives an add for 3 and a delete of 1. The buffer is cleared afterwards so the next
        /// paged batch starts empty.
        /// </summary>
        private void RefreshMessageListInner()
        {

            // Snapshot taken before any additions; it is used only to decide which entries are
            // new.
            List<FriendMessageModel> msgModels = CoreFramework.Model.GetAll<FriendMessageModel>();
            friendMessageList.ForEach((info) =>
            {
                if (!msgModels.Exists((model) => model.dbid == (long)info.DBID))
                {
                    FriendMessageModel model = new FriendMessageModel(info);
                    CoreFramework.TMessage.Notify<AddFriendMessageItemMsg>(new AddFriendMessageItemMsg { model = model });

                }
            });
            // Reads the models again rather than reusing the snapshot, so the deletion check runs
            // against the current model list.
            CoreFramework.Model.GetAll<FriendMessageModel>().ForEach((model) =>
            {
                if (!friendMessageList.Exists((x => (long)x.DBID == model.dbid)))
                {
                    model.Delete();
                }
            });
            // Clears the buffer only after both passes, because the second pass still needs it.
            friendMessageList.Clear();
            CoreFramework.TMessage.Notify<FriendMessageSortMsg>();
        }

        /// <summary>
        /// Single pushed message. It is wrapped and announced without a duplicate check, then
        /// followed by a sort request.
        /// </summary>
        public override void onAddFriendMessage(FRIEND_INFO2 arg1)
        {
            Debug.LogFormat("onAddFriendMessage:{0}", arg1.ToLongStr());
            FriendMessageModel model = new FriendMessageModel(arg1);
            CoreFramework.TMessage.Notify<AddFriendMessageItemMsg>(new AddFriendMessageItemMsg { model = model });
            CoreFramework.TMessage.Notify<FriendMessageSortMsg>();
        }

        /// <summary>
        /// Removes the message model whose dbid matches. When none matches, it only logs every
        /// stored model for diagnosis and sends no sort request.
        /// </summary>
        public override void onDelFriendMessage(ulong arg1)
        {
            Debug.LogFormat("onDelFriendMessage:{0}", arg1);
            FriendMessageModel model = CoreFramework.Model.GetAll<FriendMessageModel>().Find(x => x.dbid == (long)arg1);
            if (model != null)
            {
                model.Delete();
                CoreFramework.TMessage.Notify<FriendMessageSortMsg>();
            }
            else
            {
                Debug.Log("data error !  OnDelFreindMessage()  list => ");
                CoreFramework.Model.GetAll<FriendMessageModel>().ForEach((item) =>
                {
                    Debug.Log(item.ToString());
                });
            }
        }
        /// <summary>
        /// Keeps the unread count in UICache so views created later can read it, and also
        /// broadcasts it to views that are already listening.
        /// </summary>
        public override void onNoReadFriendNum(uint arg1)
        {
            Debug.LogFormat("onNoReadFriendNum:{0}", arg1);

            UICache.unreadFriendMsgCount = (int)arg1;
            CoreFramework.TMessage.Notify(new UnReadFriendMsgCountMsg() { count = (int)arg1 });
        }

        /// <summary>
        /// Last refresh timestamp from onFriendApplyList; onDelFriendApply reuses it in its sort
        /// message.
        /// </summary>
        long refreshTimeStampCache;
        /// <summary>
        /// A timestamp of 0 makes the call return right after caching it. If the promote toggle is
        /// active, the promote models are rebuilt from scratch. Otherwise the list is stored in
        /// cachedMessages as a FriendPromoteSortMsg that carries the infos, to be used later.
        /// </summary>
        public override void onFriendApplyList(List<FRIEND_INFO2> arg1, ulong arg2)
        {
            refreshTimeStampCache = (long)arg2;

            Debug.LogFormat("onFriendApplyList:{0} refreshDateTime:{1} refreshTimeStamp:{2}", arg1.Count, Utils.TimestampToDateTime(refreshTimeStampCache), refreshTimeStampCache);
            if (refreshTimeStampCache == 0)
            {
                return;
            }
            if (UICache.IsPromoteToggle)
            {
                // Deletes all existing promote models first, so the view afterwards shows exactly
                // this list.
                CoreFramework.Model.DeleteAll<FriendPromoteModel>();
                arg1.ForEach((info) =>
                {
                    Debug.Log(info.ToLongStr());
                    FriendPromoteModel model = new FriendPromoteModel(info);
                    CoreFramework.TMessage.Notify(new AddFriendPromoteItemMsg { model = model });
                });
                CoreFramework.TMessage.Notify(new FriendPromoteSortMsg { refreshTimeStamp = refreshTimeStampCache });

            }
            else
            {
                GameService.state.cachedMessages.Add<FriendPromoteSortMsg>(new FriendPromoteSortMsg() { infos = arg1, refreshTimeStamp = refreshTimeStampCache });
            }
        }
        /// <summary>
        /// Deletes the matching promote model if present, and sends the sort message even when
        /// nothing was found, using the last cached refresh timestamp.
        /// </summary>
        public override void onDelFriendApply(ulong arg1)
        {
            Debug.LogFormat("onDelFriendApply:{0}", arg1);
            FriendPromoteModel model = CoreFramework.Model.GetAll<FriendPromoteModel>().Find(x => x.dbid == (long)arg1);
            if (model != null)
            {
                model.Delete();
            }
            CoreFramework.TMessage.Notify(new FriendPromoteSortMsg { refreshTimeStamp = refreshTimeStampCache });
        }
        /// <summary>
        /// Ignored unless the friend toggle is active. "成功" triggers fetching friend info and hides
        /// the communication spinner. "没有好友" only hides that spinner. Any other string is shown to
        /// the user as a toast.
        /// </summary>
        public override void onOpenFriendList(string arg1)
        {
            Debuger.LogFormat("onOpenFriendList:{0} UICache.IsFriendToggle:{1}", arg1, UICache.IsFriendToggle);
            if (!UICache.IsFriendToggle)
            {
                return;
            }
            // The friend-list spinner is hidden for every result, before the string is inspected.
            CoreFramework.TMessage.Notify<HideFriendListSpinMsg>();
            if (arg1 == "成功" || arg1 == "没有好友")
            {
                if (arg1 == "成功")
                {
                    CoreFramework.TMessage.Notify<StartGetFriendInfo>();
                }
                CoreFramework.TMessage.Notify<HideComunicationSpinMsg>();
            }
            else
            {
                Loom.QueueOnMainThread(()=> {
                    CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(arg1, TOAST_TYPE.landscape, false);
                },0);
            }
        }


        /// <summary>
        /// Buffers friend pages into FriendInfos and starts reconciliation once arg2 equals 1.
        /// </summary>
        public override void onFriendList(List<FRIEND_INFO> arg1, byte arg2)
        {
            Debuger.Log("onFriendList() =>  Count:" + arg1.Count);
            arg1.ForEach((info) =>
            {
                FriendInfos.Add(info);
            });
            
            if (arg2 == 1)
            {
                GetNewFriendInfos();
            }
        }
        /// <summary>
        /// Rebuilds the reused list from FriendModel.All on every read and returns a new array, so
        /// each access reflects the current models.
        /// </summary>
        private ulong[] FriendDbid
        {
            get
            {
                if (_friendDbid == null)
                {
                    _friendDbid = new List<ulong>();
                }
                _friendDbid.Clear();
                FriendModel.All.ForEach((FriendModel info) =>
                {
                    _friendDbid.Add((ulong)info.DBId);


                });
                return _friendDbid.ToArray();
            }
        }
        /// <summary>
        /// Reusable backing lists for the two DBID arrays, created on first use and cleared on each
        /// call.
        /// </summary>
        List<ulong> _friendDbid;
        List<ulong> _friendInfoUUid;
        /// <summary>
        /// Copies the DBID of each given FRIEND_INFO into an array, reusing _friendInfoUUid as
        /// scratch space.
        /// </summary>
        private ulong[] GetFriendInfoDbidToArry(List<FRIEND_INFO> arg1)
        {
            if (_friendInfoUUid == null)
            {
                _friendInfoUUid = new List<ulong>();
            }
            _friendInfoUUid.Clear();
            arg1.ForEach((FRIEND_INFO info) =>
            {
                _friendInfoUUid.Add((ulong)info.DBID);

            });
            return _friendInfoUUid.ToArray();
        }
        /// <summary>
        /// Lazily created buffer of friend pages; GetNewFriendInfos clears it after use.
        /// </summary>
        List<FRIEND_INFO> _friendInfos;
        //当前的好友信息列表
        public List<FRIEND_INFO> FriendInfos
        {
            get
            {
                if (_friendInfos == null)
                {
                    _friendInfos = new List<FRIEND_INFO>();
                }
                return _friendInfos;
            }
        }
        /// <summary>
        /// Reconciles the buffered server friends with the FriendModel set, then clears the buffer
        /// and requests a sort.
        /// </summary>
        private void GetNewFriendInfos()
        {
            if (FriendModel.All.Count > 0)
            {
                ulong[] uids = GetFriendInfoDbidToArry(FriendInfos);
                // Symmetric difference of local and server DBIDs. Example: local {1,2,3} and
                // server {2,3,4} concatenate to {1,2,3,2,3,4}; removing the intersection {2,3}
                // leaves {1,4}. Only 1 has a local model, so only 1 is deleted. The id 4 is added
                // by the loop below.
                List<ulong> diffPetUUid = FriendDbid.Concat(uids).Except(FriendDbid.Intersect(uids)).ToList();
                for (int i = 0; i < diffPetUUid.Count; i++)
                {
                    FriendModel model = FriendModel.All.Find((x) => (long)diffPetUUid[i] == x.DBId);
                    if (model != null)
                        model.Delete();
                }
            }
            // For each server entry, an existing model is refreshed in place and a missing one is
            // created and announced.
            FriendInfos.ForEach((info) =>
            {
                FriendModel model = FriendModel.All.Find(x => x.DBId == (long)info.DBID);
                if (model == null)
                {
                    FriendModel itemmodel = new FriendModel(info);
                    CoreFramework.TMessage.Notify(new AddFriendMsg { model = itemmodel });
                }
                else
                {
                    model.Refresh(info, NotifyViewType.update);
                }
            });

            FriendInfos.Clear();
            CoreFramework.TMessage.Notify<FriendSortMsg>();
        }
        /// <summary>
        /// "成功" adds the friend model directly. "申请成功" forwards the result together with the friend
        /// info. Any other string is forwarded as an error text without info.
        /// </summary>
        public override void onAddFriend(string arg1, FRIEND_INFO arg2)
        {
            Debug.LogFormat("onAddFriend:{0} {1}", arg1, arg2.ToLongStr());
            if (arg1.Equals("成功"))
            {
                FriendModel model = new FriendModel(arg2);
                CoreFramework.TMessage.Notify(new AddFriendMsg { model = model });
                CoreFramework.TMessage.Notify<FriendSortMsg>();
            }
            else if (arg1.Equals("申请成功"))
            {
                CoreFramework.TMessage.Notify(new RequestFriendRespMsg() { retStr = arg1, info = arg2 });
            }
            else
            {
                CoreFramework.TMessage.Notify(new RequestFriendRespMsg() { retStr = arg1 });
            }
        }
        /// <summary>
        /// Deletes the friend model with the given DBID and requests a sort only if such a model
        /// existed.
        /// </summary>
        public override void onDelFriend(string arg1, ulong arg2)
        {
            Debug.LogFormat("onDelFriend:{0} {1}", arg1, arg2);
            FriendModel model = CoreFramework.Model.GetAll<FriendModel>().Find(x => x.DBId == (long)arg2);
            if (model != null)
            {
                model.Delete();
                CoreFramework.TMessage.Notify<FriendSortMsg>();
            }
        }
        public override void onAcceptYaoShu(string arg1)
        {
            Debuger.Log("onAcceptYaoShu:" + arg1);
        }
        /// <summary>
        /// Stores arg3 as UICache.timeSpan and counts, into ShakeCountNum, the apply entries whose
        /// IsYao is non-zero. Example: IsYao values 1, 0, 2 give a count of 2.
        /// </summary>
        public override void onYaoShuStatus(List<APPLY_INFO> arg1, List<ACCEPT_INFO> arg2, ulong arg3)
        {
            UICache.timeSpan = (long)arg3;
            UICache.ShakeCountNum = 0;
            Debuger.Log("onYaoShuStatus:arg1:" + arg1);
            arg1.ForEach((info) =>
            {
                if (info.IsYao != 0)
                {
                    UICache.ShakeCountNum++;
                }
            });
            // A friend is marked invited when an apply entry has its DBID, and agreed when that
            // entry's IsYao is non-zero. Friends with no entry are reset to false. The countdown
            // notification is sent once per matched friend while toShowShakeCountdownView is set.
            FriendModel.AllSort.ForEach((info) =>
            {
                APPLY_INFO aINFO = arg1.Find(x => (ulong)x.DBID == (ulong)info.DBId);
                if (aINFO != null)
                {
                    info.invited = true;
                    info.agreed = arg1.Find(x => (ulong)x.DBID == (ulong)info.DBId).IsYao == 0 ? false : true;
                    Debuger.Log("onYaoShuStatus:=" + info.agreed + "friendName=" + info.nickname);
                    if (UICache.toShowShakeCountdownView)
                    {
                        CoreFramework.TMessage.Notify<ShowShakeCountdownMsg>();
                    }
                }
                else
                {
                    info.invited = false;
                    info.agreed = false;
                }
            });
            // Change notifications are queued onto the main thread for each model, while the sort
            // message below is sent right away.
            FriendModel.All.ForEach((x) =>
            {
                Debuger.Log(x.ToString());
                Loom.QueueOnMainThread(() =>
                {
                    x.NotifyChange(NotifyViewType.update);
                }, 0);
            });

            CoreFramework.TMessage.Notify<FriendSortMsg>();
        }

        /// <summary>
        /// Shows a prompt on the main thread: a fixed text on "成功", otherwise the server string. In
        /// both cases, closing the prompt sends GoHomeMsg.
        /// </summary>
        public override void onYaoShu(string arg1)
        {
            if (arg1 == "成功")
            {
                Loom.QueueOnMainThread(() =>
                {
                    MonoSingleton<PromptManager>.Instance.Show("摇树成功!", () =>
                    {
                        CoreFramework.TMessage.Notify<GoHomeMsg>();
                    }, null, -1f, PROMPT_TYPE.landscape, 60, TextAnchor.MiddleCenter);
                },0);

            }
            else
            {
                Loom.QueueOnMainThread(() =>
                {
                    MonoSingleton<PromptManager>.Instance.Show(arg1, () =>
                    {
                        CoreFramework.TMessage.Notify<GoHomeMsg>();
                    }, null, -1f, PROMPT_TYPE.landscape, 60, TextAnchor.MiddleCenter);
                },0);
            }
        }
        public override void onApplyYaoShu(string arg1)
        {
            Debuger.Log("onApplyYaoShu:arg1:" + arg1);
        }

        /// <summary>
        /// Sends reqAcceptSteal for the current push info before checking arg1, so this request
        /// goes out whatever the answer is. The push info then records isCanSteal = (arg1 == 1). If
        /// it is false, a toast is shown and nothing else happens. If it is true, the steal flag is
        /// set, the message view is hidden and the player is sent to the friend farm.
        /// </summary>
        public override void onCheckMessageCanSteal(byte arg1, ulong arg2)
        {
            Debuger.Log("onCheckMessageCanSteal= arg1=" + arg1 + "    arg2=" + arg2);
            Account.baseCall.Friends.reqAcceptSteal((ulong)UICache.pushinfo.DBid, (ulong)UICache.pushinfo.Id, 1);
            UICache.pushinfo.isCanSteal = arg1 == 1;
            if (!UICache.pushinfo.isCanSteal)
            {
                Loom.QueueOnMainThread(()=> {
                    CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("已经不能偷树了", TOAST_TYPE.landscape, false);
                },0);
                return;
            }
            UICache.inFriendFarmToSteal = true;
            CoreFramework.TMessage.Notify<HideMessageView>();
            CoreFramework.TMessage.Notify(new GoToFriendFarmMsg { DBId = UICache.pushinfo.StealDbid });

        }


        /// <summary>
        /// An empty list is ignored. If the first entry is the local player's own DBID, the call is
        /// treated as an answer about the player's own stole-type push messages. Otherwise each
        /// entry's CanSteal is recorded as a bool in the shared isInviteStealFriends dictionary,
        /// keyed by DBID, with existing keys overwritten.
        /// </summary>
        public override void onCheckCanSteal(List<CAN_STEAL_INFO> arg1, ulong arg2)
        {
            Debuger.LogFormat("onCheckCanSteal:arg1={0} arg2:{1} time:{2}", arg1, arg2,Time.time);
            if (arg1.Count == 0)
            {
                return;
            }
            if ((ulong)arg1[0].DBID == UserInfo.instance.dbid)
            {
                CheckCanSteal(PushMessage.GetPushInfosByType(PushType.stole), arg2, arg1[0].CanSteal);
                return;
            }
            arg1.ForEach((item) =>
            {
                Debuger.Log("请求其他好友能否偷当前好友 arg1列表=" + item.DBID + "  Cansteal=" + item.CanSteal);
                var und = IsInviteStealFriend.isInviteStealFriends;
                if (!(und.ContainsKey((long)item.DBID)))
                {
                    if (item.CanSteal == 0)
                    {
                        und.Add((long)item.DBID, false);
                    }
                    else
                    {
                        und.Add((long)item.DBID, true);
                    }
                }
                else
                {
                    if (item.CanSteal == 0)
                    {
                        und[(long)item.DBID] = false;
                    }
                    else
                    {
                        und[(long)item.DBID] = true;
                    }
                    
                }
            });

        }
        /// <summary>
        /// Marks as stealable (arg3 == 1) each push message whose third message field, parsed as a
        /// long, equals arg2, and refreshes that message's view. A null list is skipped.
        /// </summary>
        void CheckCanSteal(List<PushMessage> pushMessages, ulong arg2, byte arg3)
        {
            if (pushMessages == null)
            {
                return;
            }
            pushMessages.ForEach((x) =>
            {
                if (long.Parse(x.message[2]) == (long)arg2)
                {
                    x.isCanSteal = arg3 == 1;
                    x.NotifyChange(NotifyViewType.update);
                }
            });
        }

        /// <summary>
        /// Result strings containing "成功", "只偷走了" or "只摘走了" count as a successful steal. Only "成功"
        /// gets the plain summary; the other two get the caught-by-guardian wording. "不可偷" and any
        /// other result show fixed prompts. StoleTreeRespMsg is sent on every path.
        /// </summary>
        public override void onSteal(string arg1, List<STEAL_INFO> arg2)
        {
            Debuger.Log("onSteal:错误码" + arg1);
            if (arg1.Contains("成功") || arg1.Contains("只偷走了") || arg1.Contains("只摘走了"))
            {
                float isEnum = 0;
                float isFruit = 0;
                arg2.ForEach((info) =>
                {


                    Debuger.LogFormat("stealInfo  landID:{0} stealVal:{1} itemid:{2}", info.LandID, info.StealValue, info.ItemType);
                    // The item type is resolved through itemDescList by its ItemName, and only the
                    // two names checked here are counted. Land effects use a zero-based index,
                    // hence LandID - 1.
                    if (GameService.data.itemDescList.Find(x => (int)x.ID == info.ItemType).ItemName == "榴莲")
                    {
                        Debuger.Log("liulian");
                        CoreFramework.TMessage.Notify(new ShowLandEffectMsg
                        {
                            landindex = (int)info.LandID - 1,
                            type = LandEffectType.Fruit_liulian,
                            count = (int)info.StealValue
                        });
                        isFruit += (float)info.StealValue;
                    }
                    else if (GameService.data.itemDescList.Find(x => (int)x.ID == info.ItemType).ItemName == "E币")
                    {
                        Debuger.Log("ebi");
                        CoreFramework.TMessage.Notify(new ShowLandEffectMsg
                        {
                            landindex = (int)info.LandID - 1,
                            type = LandEffectType.ecoin,
                            count = GameTool.ChangeMonkeyValue(4, info.StealValue)
                        });
                        // The e-coin value is divided by 100 for the summary. Example: a
                        // StealValue of 250 adds 2.5.
                        isEnum += (float)info.StealValue / 100;
                    }
                });
                if (arg1.Contains("成功"))
                {
                    Debuger.Log("tan1");
                    Loom.QueueOnMainThread(()=> {
                        MonoSingleton<PromptManager>.Instance.Show(GetStealStr(isFruit, isEnum, false), () =>
                        {
                        }, null, -1f, PROMPT_TYPE.landscape,60,TextAnchor.MiddleCenter);
                    },0);
                }
                else
                {
                    Debuger.Log("tan2");
                    Loom.QueueOnMainThread(()=> {
                        MonoSingleton<PromptManager>.Instance.Show(GetStealStr(isFruit, isEnum, true), () =>
                        {
                        }, null, -1f, PROMPT_TYPE.landscape,60,TextAnchor.MiddleCenter);
                    },0);
                }
                // After 1.2 seconds, a cached DelayMessage, if one is present, is shown as a
                // further prompt. The retrieval is done through GetMessage with true.
                Loom.QueueOnMainThread(() => {
                    MonoSingleton<TimerManager>.Instance.AddTimer<StoleLandInfo>(1.2f, (param) =>
                    {
                        if (GameService.state.cachedMessages.ContainsKey<DelayMessage>())
                        {
                            Debuger.Log("addw");
                            var dmsg = GameService.state.cachedMessages.GetMessage<DelayMessage>(true);
                            MonoSingleton<PromptManager>.Instance.Show(dmsg.msgStr, () =>
                            {

                             }, null, -1f, PROMPT_TYPE.landscape,60,TextAnchor.MiddleCenter);
                        }
                    });
                },0);
            }
            else if (arg1.Contains("不可偷"))
            {
               Loom.QueueOnMainThread(()=> { 
                MonoSingleton<PromptManager>.Instance.Show("该土地不可偷", delegate ()
                {
                }, null, -1f, PROMPT_TYPE.landscape,60,TextAnchor.MiddleCenter);
               },0);
            }
            else
            {
                Loom.QueueOnMainThread(()=> { 
                MonoSingleton<PromptManager>.Instance.Show("很遗憾您被好友管家抓到,\n毫无收获", delegate ()
                {
                }, null, -1f, PROMPT_TYPE.landscape,60,TextAnchor.MiddleCenter);
               },0);
            }


            CoreFramework.TMessage.Notify<StoleTreeRespMsg>();
        }

        /// <summary>
        /// Picks the text by which totals are non-zero. isGuarn selects the caught-by-guardian
        /// wording. Example: fruit 3 and eNum 2.5 give the combined line listing 2.5 e-coins and 3
        /// durians. When both totals are zero, an empty string is returned.
        /// </summary>
        string GetStealStr(float fruit, float eNum, bool isGuarn)
        {
            if (!isGuarn)
            {
                if (fruit == 0 && eNum != 0)
                {
                    return string.Format("一共偷取<color=#ff0000>{0}</color>个E币", eNum);
                }
                else if (eNum == 0 && fruit != 0)
                {
                    return string.Format("一共偷取<color=#ff0000>{0}</color>个榴莲", fruit);
                }
                else if (fruit != 0 && eNum != 0)
                {
                    return string.Format("一共偷取<color=#ff0000>{0}</color>个E币,\r\n<color=#ff0000>{1}</color>个榴莲", eNum, fruit);
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                if (fruit == 0 && eNum != 0)
                {
                    return string.Format("您被好友管家抓到,\n只偷到<color=#ff0000>{0}</color>个E币", eNum);
                }
                else if (eNum == 0 && fruit != 0)
                {
                    return string.Format("您被好友管家抓到,\n只偷到<color=#ff0000>{0}</color>个榴莲", fruit);
                }
                else if (fruit != 0 && eNum != 0)
                {
                    return string.Format("您被好友管家抓到,\n只偷到<color=#ff0000>{0}</color>个E币,\r\n<color=#ff0000>{1}</color>个榴莲", eNum, fruit);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public override void onSysMessage(SYS_MESSAGE arg1)
        {
            if (arg1.ArgList != null)
            {
                Debuger.Log("onSysMessage:" + arg1.MessageID);
            }
            else
            {
                Debuger.Log("onSysMessage:" + arg1.MessageID);
            }

            // Messages arriving before onAllSysMessage has set IsInitMessage are dropped.
            if (!GameTool.IsInitMessage)
            {
                return;
            }
            if (arg1 != null)
            {
                bool active = false;
                PushType pushType = GameTool.TargetType((int)arg1.MessageID, ref active);

                // For a UUID that is already known, only the last entry of the stored message is
                // replaced, using the last '$'-separated segment of ArgList. Example: "a$b$c"
                // writes "c".
                if (PushMessage.All.Find(model => model.Id == (long)arg1.MesaageUUID) != null)
                {
                    PushMessage pushMessage = PushMessage.All.Find(model => model.Id == (long)arg1.MesaageUUID);
                    string[] strarry = arg1.ArgList.Split(new char[] {'$'});
                    pushMessage.message[pushMessage.message.Count - 1] = strarry[strarry.Length - 1];
                    pushMessage.NotifyChange(NotifyViewType.update);
                }
                else
                {
                    PushMessage model = new PushMessage((long)arg1.MesaageUUID, arg1.ArgList, (int)arg1.time, pushType, (int)arg1.MessageID, (int)arg1.Endtime, true, active);
                    #region guardian
                    // Guardian message 5001: when farmState is non-zero, the bubble is cached for
                    // later; when it is 0, a harvest message is sent immediately with isRead 0.
                    if (pushType == PushType.guardian && model.MessageID == 5001)
                    {
                        Debuger.Log("zaixianGuangjiaxiaoxi ");
                        if ((int)GameService.state.farmState != 0)
                        {
                            ShowGuardianBubbleMsg msg = new ShowGuardianBubbleMsg { paystr = model.payload, UUID = model.Id.ToString(),isRead = 0 };
                            GameService.state.cachedMessages.Add<ShowGuardianBubbleMsg>(msg);
                            Debuger.Log("GuardianManager.hasBought=" + GuardianManager.friendModel.hasBought);
                        }
                        else
                        {
                            Debuger.Log("!GuardianManager.hasBought=" + GuardianManager.selfModel.hasBought);
                            GuardianHarvestMsg msg = new GuardianHarvestMsg { paystr = model.payload, UUID = model.Id.ToString()};
                            msg.isRead = 0;
                            CoreFramework.TMessage.Notify(msg);
                        }
                    }
                    #endregion

             
                    CoreFramework.TMessage.Notify(new UpdateMessageViewMsg { model = model });
                    // The check compares MessageID with the ID of the smsMessageDescList entry
                    // whose ID is 3011, and the next check does the same for 3014; the latter
                    // shows that entry's message text as a toast.
                    if ((long)arg1.MessageID == GameService.data.smsMessageDescList.Find(x => x.ID == 3011).ID)
                    {
                        CoreFramework.TMessage.Notify(new OnSendMessage_Msg { message = model.payload });
                    }
                    else if ((long)arg1.MessageID == GameService.data.smsMessageDescList.Find(x => x.ID == 3014).ID)
                    {
                        Loom.QueueOnMainThread(() =>
                        {
                            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(string.Format(GameService.data.smsMessageDescList.Find(x => x.ID == 3014).message), TOAST_TYPE.landscape, false);
                        }, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the three read counts separately along with their sum. Example: 2, 3 and 1 give
        /// msgCount 6.
        /// </summary>
        public override void onReadMessage(uint arg1, uint arg2, uint arg3)
        {
            Debuger.LogFormat("onReadMessage arg1={0},arg2={1},arg3={2}", arg1, arg2, arg3);
            UICache.msgComonCount = (int)arg1;
            UICache.msgConSCount = (int)arg2;
            UICache.msgGiftCount = (int)arg3;
            UICache.msgCount = (int)(arg1 + arg2 + arg3);
            CoreFramework.TMessage.Notify(new InitMsgNum { ReadNum = UICache.msgCount });
        }
        /// <summary>
        /// Builds a SYS_MESSAGE whose fields are all fixed values.
        /// </summary>
        SYS_MESSAGE NewInfoAward()
        {
            SYS_MESSAGE model = new SYS_MESSAGE();
            model.MesaageUUID = 12452237555;
            model.MessageID = 6001;
            model.time = 0;
            model.Endtime = 1547004833;
            model.ArgList = "1$500$4$1000";
            return model;
        }
        /// <summary>
        /// Sorts the batch by time in ascending order and skips entries whose MessageID is 0. An
        /// unknown UUID creates a PushMessage and announces it to the view. A known UUID is updated
        /// in place without any view notification. The batch named "管家日志" triggers the guardian
        /// bubble check and enables onSysMessage.
        /// </summary>
        public override void onAllSysMessage(string arg1, List<SYS_MESSAGE> arg2)
        {
            Debuger.Log("onAllSysMessage:" + arg1 + "onAllSysMessage" + arg2.Count);

            arg2.Sort((a, b) =>
            {
                return (int)a.time - (int)b.time;
            });
            arg2.ForEach((SYS_MESSAGE Msg) =>
            {
                if (Msg.MessageID == 0)
                {
                    return;
                }

                bool active = false;
                PushType pushType = GameTool.TargetType((int)Msg.MessageID, ref active);
                PushMessage model;
                if (PushMessage.All.Find(model0 => (ulong)model0.Id == Msg.MesaageUUID) == null)
                {
                    model = new PushMessage((long)Msg.MesaageUUID, Msg.ArgList, (int)Msg.time, pushType, (int)Msg.MessageID, (int)Msg.Endtime, true, active);
                    CoreFramework.TMessage.Notify(new UpdateMessageViewMsg { model = model });
                }
                else
                {
                    model = PushMessage.All.Find(model0 => model0.Id ==  (long)Msg.MesaageUUID);
                    model.Id = (long)Msg.MesaageUUID;
                    model.messageStr = Msg.ArgList;
                    model.serverTimeStamp = (int)Msg.time;
                    model.pushType = pushType;
                    model.MessageID = (int)Msg.MessageID;
                    model.active = active;
                }
                Debuger.Log("Msg.id" + Msg.MessageID + Msg.ArgList);
            });

            if (arg1 == "管家日志")
            {
                CoreFramework.TMessage.Notify<CheckGuardianBubbleMsg>();
                if (!GameTool.IsInitMessage)
                {
                    GameTool.IsInitMessage = true;
                }
            }
        }
        /// <summary>
        /// 领取通用消息的奖励
        /// </summary>
        public override void onMessageAward(string arg1, ulong arg2)
        {
            Debuger.LogFormat("onMessageAward:arg1={0},arg2={1}", arg1, arg2);
            if (arg1 == "成功")
            {
                Loom.QueueOnMainThread(()=> {
                    CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("领取成功", TOAST_TYPE.landscape, false);
                },0);
                // Deletes the rewarded message by its id. When no gift-type messages remain
                // afterwards, the box item view is refreshed.
                PushMessage.All.Find((x) => x.Id == (long)arg2).Delete();
                if (PushMessage.AllType(PushType.gift).Count == 0)
                {
                    CoreFramework.TMessage.Notify<UpdateBoxItemView>();
                }
            }
            else
            {
                Loom.QueueOnMainThread(()=> {
                    CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(arg1, TOAST_TYPE.landscape, false);
                },0);
            }
        }
    }
}
