/*
 * Applies the server's replies about feeding slots and pet actions to the client. Slot data from
 * onAllFarmInfo and onFarmInfo updates existing FeedPetModel entries matched by slot index, and
 * then ShowFeetAnimMsg is broadcast through TMessage. Slots with no model are only logged as
 * errors. Single-action replies compare their string with the literal 成功 and report the result as
 * a landscape toast queued through Loom.QueueOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreFramework;
using UnityEngine;

namespace KBEngine
{
    public class Farm : FarmBase
    {
        public Farm()
        {

        }

        public override void onAllFarmInfo(UInt64 arg1, List<FARM_INFO> arg2, byte arg3)
        {
            Debuger.LogFormat("onAllFarmInfo:dbid={0}arg2.count={1}arg3={2}", arg1, arg2.Count, arg3);

            // Each record is checked against FeedPetModel.All by placeIndex, then fetched through
            // GetFeedModelFromItemId with the ID cast to int and refreshed in place; no model is
            // created here.
            arg2.ForEach(info =>
            {
                if (FeedPetModel.All.Exists(model=>model.placeIndex==info.ID))
                {
                    var model = FeedPetModel.GetFeedModelFromItemId((int)info.ID);
                    model.Refresh(info);
                }
                else
                {
                    Debuger.LogError("不存在当前栏位="+info.ID);
                }
                
            });

            
            // Only a flag of 1 plays the animation, so a full sync with any other flag updates
            // models silently.
            if (arg3 == 1)
            {
                TMessage.Notify<ShowFeetAnimMsg>();
            }
        }

        public override void onFarmInfo(string arg1, FARM_INFO arg2)
        {
            Debuger.LogFormat("onFarmInfo:arg1={0},arg2.ID={1}", arg1, arg2.ID);

            // Any other reply text is treated as an error message and shown to the player as is in
            // the else branch.
            if (arg1 == "成功")
            {
                if (FeedPetModel.All.Exists(model=>model.placeIndex==arg2.ID))
                {
                    var model = FeedPetModel.GetFeedModelFromItemId((int)arg2.ID);

                    model.Refresh(arg2);
                }
                else
                {
                    Debuger.LogError("不存在当前栏位="+arg2.ID);
                }
                // Sent after every successful reply, even when the slot lookup failed and only the
                // error was logged.
                TMessage.Notify<ShowFeetAnimMsg>();
            }
            else
            {
                Loom.QueueOnMainThread(() => { UIViewSingleton<ToastManager>.Instance.Show(arg1, TOAST_TYPE.landscape); });

            }
        }

        public override void onBuyFarm(string arg1)
        {
            Debuger.Log("onBuyFarm:arg1=" + arg1);

            // On success a fixed purchase message is shown; otherwise the server's own text in
            // arg1 becomes the toast.
            if (arg1 == "成功")
            {
                Loom.QueueOnMainThread(() => UIViewSingleton<ToastManager>.Instance.Show("饲养位购买成功", TOAST_TYPE.landscape));
            }
            else
            {
                Loom.QueueOnMainThread(() => UIViewSingleton<ToastManager>.Instance.Show(arg1, TOAST_TYPE.landscape));
            }
        }

        public override void onEatfodder(string arg1)
        {
            Debuger.LogFormat("onEatfodder:arg1={0}", arg1);

            // Feeding, breeding and award replies show a toast only on success; a failed reply is
            // only logged.
            if (arg1 == "成功")
            {
                Loom.QueueOnMainThread(()=>UIViewSingleton<ToastManager>.Instance.Show("喂食成功", TOAST_TYPE.landscape));
            }
        }

        public override void onFeeding(string arg1)
        {
            Debuger.LogFormat("onFeeding:arg1={0}", arg1);

            if (arg1 == "成功")
            {
                Loom.QueueOnMainThread(()=>UIViewSingleton<ToastManager>.Instance.Show("养殖成功", TOAST_TYPE.landscape));
            }
        }

        public override void onGetAward(string arg1)
        {
            Debuger.LogFormat("onGetAward:arg1={0}", arg1);

            if (arg1 == "成功")
            {
                Loom.QueueOnMainThread(()=>UIViewSingleton<ToastManager>.Instance.Show("金鸡收获成功", TOAST_TYPE.landscape));
            }
        }

        public override void onStroke(string arg1)
        {
            Debuger.Log("onStroke:arg1=" + arg1);
            if (arg1 == "成功")
            {
                Loom.QueueOnMainThread(()=>UIViewSingleton<ToastManager>.Instance.Show("抚摸成功", TOAST_TYPE.landscape));
            }
            else
            {
                Loom.QueueOnMainThread(()=>UIViewSingleton<ToastManager>.Instance.Show(arg1, TOAST_TYPE.landscape));
            }
        }
    }
}
