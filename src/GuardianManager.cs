/*
 * Keeps two lazily created static GuardianModel instances, one for the player's own guardian and
 * one for a friend's, and updates them from GJ_INFO data. Refresh uses dbid to pick the model,
 * then creates, updates or expires it and informs views through TMessage and NotifyChange. Expiry
 * of the own guardian waits half a second in a coroutine.
 */
using System;
using System.Collections;
using CoreFramework;

public class GuardianManager : MonoSingleton<GuardianManager>
{
    private static GuardianModel _selfModel; 
    /// <summary>
    /// Creates the model on first read, so reads never return null. Setting null makes the next
    /// read create a fresh model.
    /// </summary>
    public static GuardianModel selfModel
    {
        get
        {
            if (_selfModel == null)
            {
                Debuger.Log("guardianModel.selfModel create");
                _selfModel = new GuardianModel();
            }
            return _selfModel;
        }
        set
        {
            _selfModel = value;
        }
    }

    private static GuardianModel _friendModel;
    public static GuardianModel friendModel
    {
        get
        {
            if (_friendModel == null)
            {
                Debuger.Log("guardianModel.friendModel create");
                _friendModel = new GuardianModel();
            }
            return _friendModel;
        }
        set
        {
            _friendModel = value;
        }
    }
    /// <summary>
    /// Reading both properties creates any model not yet made, so both are cleared and hidden in
    /// every case.
    /// </summary>
    public static void Clear()
    {
        selfModel.Clear();
        selfModel.NotifyChange(NotifyViewType.hide);

        friendModel.Clear();
        friendModel.NotifyChange(NotifyViewType.hide);
    }
    public void Refresh(UInt64 dbid, KBEngine.GJ_INFO data, bool showTimeout)
    {
        Debuger.LogFormat("GuardianManager.Refresh() 刷新之前状态 => selfModel:{0} friendModel:{1}", selfModel.ToString(), friendModel.ToString());
        bool isSelfModel = CheckModelIsSelf(dbid);
        if (isSelfModel)
        {
            // With showTimeout, the expiry notice goes to cachedMessages while the farm state is
            // not NORMAL and is shown as a prompt otherwise. The guardian log is cleared in both
            // cases.
            if (showTimeout)
            {
                if (GameService.state.farmState != FARM_STATE.NORMAL)
                {
                    GuardianHarvestMsg msg = new GuardianHarvestMsg { paystr = "您雇佣的管家已经到期了", UUID = "0", isRead = 0 };
                    GameService.state.cachedMessages.Add<GuardianHarvestMsg>(msg);
                }
                else
                {
                    MonoSingleton<PromptManager>.Instance.Show("您雇佣的管家已经到期了",()=>
                    {
                        return;
                    });
                }
                TMessage.Notify<ClearGuardianLogMsg>(null);
            }
            // A bought guardian arriving with GJType 0 is treated as expired. Clearing runs after
            // the delay, and the rest of Refresh is skipped.
            if (selfModel.hasBought && data.GJType == 0)
            {
                StartCoroutine(DelayClearGuardian(data));
                return;
            }
            Debuger.Log("selfModel.hasBought=" + selfModel.hasBought + "    data.GJType=" + data.GJType);
            // A new own guardian is created only in the NORMAL farm state. Otherwise control falls
            // through to the plain refresh below.
            if (!selfModel.hasBought && data.GJType != 0)
            {
                Debuger.Log("SelfGuardian生成");
                if (GameService.state.farmState == FARM_STATE.NORMAL)
                {
                    selfModel.visible = true;
                    selfModel.Refresh(data);
                    TMessage.Notify(new CreateGuardianMsg { isSelf = true});
                    TMessage.Notify<CheckGuardianBubbleMsg>(null);
                    return;
                }
            }
            selfModel.Refresh(data);
            selfModel.visible = true;
            selfModel.NotifyChange(NotifyViewType.update);

            // While the guardian is bought, every FriendModel is also told to update.
            if (selfModel.hasBought) // 是管家同时又更新了
            {
                if (FriendModel.All.Count != 0)
                {// 好友收益局改变
                    FriendModel.All.ForEach((FriendModel model) => { model.NotifyChange(NotifyViewType.update); });
                }

                // 测试用输出
                Debuger.LogFormat("guardianPrice:{0} duration:{1} "
                        , selfModel.GetGuardianPrice(selfModel.ItemId)
                        , selfModel.guardianDuarationMinute / 60 / 24);

                return;
            }
        }
        else if (!friendModel.hasBought && data.GJType != 0)
        {// 是否好友管家
            // Data for another player only creates the friend guardian when none is bought yet and
            // GJType is non-zero. Any other case changes nothing.
            Debuger.Log("friendGuardian生成");
            friendModel.Refresh(data);
            TMessage.Notify(new CreateGuardianMsg { isSelf = false });
            return;
        }
    }
    private IEnumerator DelayClearGuardian(KBEngine.GJ_INFO data)
    {
        yield return Utils.Yield.GetYieldForSeconds(0.5f);
        Debuger.Log("SelfGuardian到期！");
        selfModel.Refresh(data);// set hasbought to false, stop timestamp refresh
        selfModel.NotifyChange(NotifyViewType.hide); // tell everyone who cares
    }
    /// <summary>
    /// The data counts as the player's own when the dbids match, or whenever UserInfo's dbid is
    /// still 0.
    /// </summary>
    private bool CheckModelIsSelf(UInt64 dbid)
    {
        UnityEngine.Debug.LogFormat("CheckModelIsSelf() : dbid:{0} UserInfo.instance.dbid: {1}", dbid, UserInfo.instance.dbid);
        return dbid == UserInfo.instance.dbid || UserInfo.instance.dbid == 0;
    }
}
