/*
 * Handles the land entity's server replies on the client: guardian state, the full land list,
 * single-land updates after enlarging, purchase and gift results, and server time. Server land
 * records carry IDs one above the client's landIndex, so RefreshLandInfo shifts each ID down
 * before matching it to an existing LandModel. View refreshes, toasts and guardian updates are
 * pushed to the main thread through Loom or sent as TMessage notices.
 */
using UnityEngine;
using KBEngine;
using CoreFramework;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Debugger = Debuger;

namespace KBEngine
{
public class Land : LandBase
{

    /// <summary>
    /// A single message object, reused by every successful onBuyLand and refilled each time before
    /// it is sent.
    /// </summary>
    private ShowLandEffectMsg msg = new ShowLandEffectMsg();
    private static Action<LandModel> updateLandViewAction;

    private static Action<FriendModel> updateFriendLandAction;
    private static Action refreshFriendListAction;
    private static Action refreshStealListAction;

    public override void onGJInfo(ulong arg1, GJ_INFO arg2, byte arg3)
    {
        Debugger.LogFormat("OnGJInfo() itemId:{0} harvestTime:{1} endTime:{2} showTimeOut:{3} dbid:{4}", arg2.GJType, arg2.GJGetEndtime, arg2.GJEndtime, arg3, arg1);
        // A guardian type of 5003 is rewritten to 5001 before the refresh. An arg3 of 1 becomes
        // true for the refresh, and any other value becomes false.
        if (arg2.GJType == 5003)
        {
            arg2.GJType = 5001;
        }
        Loom.QueueOnMainThread(() =>
        {
            MonoSingleton<GuardianManager>.Instance.Refresh(arg1, arg2, arg3 == 1);
        });
    }

    public override void onAllLandInfo(ulong arg1, LAND_LIST arg2, byte arg3)
    {
        Debugger.LogFormat("onAllLandInfo: {0} dbid:{1} Time:{2} end:{3}", arg1, arg2, Time.time, arg3);
        Debugger.LogFormat("land Count:{0}", arg2.Count);
        // Each land is refreshed without notifying, then every model is notified once, so views
        // redraw a single time after the whole list is applied.
        arg2.ForEach(info0 =>
            {
                RefreshLandInfo(info0, false);
            });

        LandModel.All.ForEach(model => model.NotifyChange(NotifyViewType.update));
        // An arg3 of 1 hides the loading and spinner notices, then either shows the friend farm
        // or, on the player's own farm, updates the friend models. ShowLandsMsg is sent in every
        // case.
        if (arg3 == 1)
        {
            TMessage.Notify<HideLoadingFriendFarmMsg>(null, true);
            TMessage.Notify<HideComunicationSpinMsg>(null, true);
            if (GameService.state.farmState != FarmState.at_self)
            {
                TMessage.Notify<ShowFriendFarmMsg>(null, true);
            }
            else
            {
                FriendModel.All.ForEach(model => model.NotifyChange(NotifyViewType.update));
            }
        }
        TMessage.Notify<ShowLandsMsg>(null, true);
    }

    public override void onLandInfo(string arg1, LAND_INFO arg2)
    {
        Debug.LogFormat("onLandInfo:{0}", arg1);
        // The update is ignored until land models exist, and while the player is viewing another
        // farm.
        if (LandModel.All.Count == 0)
        {
            return;
        }
        if (GameService.state.farmState != FarmState.at_self)
        {
            return;
        }
        if (arg1 == "成功")
        {
            // arg2.ID is still one-based here, and RefreshLandInfo decrements it afterwards.
            // Example: ID 5 with index 4 goes to the else branch. In both branches the notified
            // model is the one at currentToBeEnlargeIndex. Here it is looked up before the
            // refresh; in the else branch it is looked up inside the queued action.
            if (arg2.ID - 1 != MonoSingleton<LandManager>.Instance.currentToBeEnlargeIndex)//刷新一个土块
            {
                LandModel model = FindLandModelByData(MonoSingleton<LandManager>.Instance.currentToBeEnlargeIndex);
                RefreshLandInfo(arg2, true);
                Loom.QueueOnMainThread(new System.Action(() =>
                {
                    if (model != null)
                    {
                        model.NotifyChange(NotifyViewType.update);
                    }
                }));
            }
            else
            {
                RefreshLandInfo(arg2, true);
                Loom.QueueOnMainThread(new System.Action(() =>
                {
                    LandModel model = FindLandModelByData(MonoSingleton<LandManager>.Instance.currentToBeEnlargeIndex);
                    if (model != null)
                    {
                        model.NotifyChange(NotifyViewType.update);
                    }
                }));
            }
        }
    }

    public override void onServerTime(ulong arg1)
    {
        TMessage.Notify(new GetServerTimeMsg() { iValue = (int)arg1 }, true);
    }

    public override void onBuyLand(string arg1)
    {
        Debugger.LogFormat("onBuyLand:{0}", arg1);
        if (arg1 == "成功")
        {
            msg.landindex = LandModel.currSelect.landIndex;
            msg.type = LandEffectType.coin;
            // Negated so the effect shows coins spent: a cost of 500 gives -500.
            msg.count = UICache.coinsToEnlarge * -1;
            TMessage.Notify(msg, true);

            Loom.QueueOnMainThread(() =>
            {
                UIViewSingleton<ToastManager>.Instance.Show("土地扩建成功", TOAST_TYPE.landscape, false);
            });
        }
        else
        {
            // On failure, the server's text is shown as the toast.
            Loom.QueueOnMainThread(() =>
            {
                UIViewSingleton<ToastManager>.Instance.Show(arg1, TOAST_TYPE.landscape, false);
            });
        }
    }

    public override void onPlant(string arg1)
    {
        Debugger.LogFormat("onPlant:{0}", arg1);
    }

    public override void onfertilization(string arg1)
    {
        Debugger.LogFormat("onfertilization:{0}", arg1);
    }

    void RefreshLandInfo(LAND_INFO data, bool needNotify)
    {
        // Mutates the caller's record, turning the one-based server ID into the zero-based
        // landIndex; for example, ID 3 matches landIndex 2. A second call on the same record would
        // shift it again.
        data.ID--;
        RefreshDataToExistModel(data, needNotify);
    }
    /*
    刷新数据到MODEL中
    */
    void RefreshDataToExistModel(LAND_INFO data, bool needNotify, NotifyViewType type = NotifyViewType.update)
    {
        var model = FindLandModelByData(data);
        // With no matching model, the update is dropped and only an error is logged.
        if (model != null)
            model.Refresh(data, needNotify, type);
        else
            Debug.LogErrorFormat("resfreshLand Error, index: " + data.ID);
    }

    LandModel FindLandModelByData(LAND_INFO data)
    {
        return LandModel.All.Find(model => model.landIndex == data.ID);
    }

    LandModel FindLandModelByData(int landIndex)
    {
        return LandModel.All.Find(model => model.landIndex == landIndex);
    }

    public override void onGiveLand(string arg1)
    {
        Debugger.LogFormat("onGiveLand:{0}", arg1);
        if (arg1 != "成功")
        {
            Loom.QueueOnMainThread(() =>
            {
                UIViewSingleton<ToastManager>.Instance.Show(arg1, TOAST_TYPE.landscape, false);
            });
        }
        else
        {
            Loom.QueueOnMainThread(() =>
            {
                UIViewSingleton<ToastManager>.Instance.Show("赠送土地成功", TOAST_TYPE.landscape, false);
            });
        }
    }

    public override void onFriendBuyLand(ulong arg1)
    {}
}
}
