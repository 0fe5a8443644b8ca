/*
 * Handles task callbacks from the server. Share and official account activities (types 1 and 2)
 * live in ActivityModel.All, while type 3 feeds WishTreeModel's lottery counts and awards.
 * onTaskList creates or refreshes those models, and onFinishTask and onTaskInfo update single
 * tasks. onTaskAward routes an award result by its type to award, share, toast or wish tree
 * notifications.
 */
using Cache;
using KBEngine;
using System;
using System.Collections.Generic;
using CoreFramework;



namespace KBEngine {

    public class Task : TaskBase {
        static Action<AWARD_INFO> OnGetAward;
        static Action<TASK_INFO> OnFinishTask;
        public Task() {

        }
        public override void onFinishTask(TASK_INFO arg1) {
            Debuger.Log( "onFinishTask=" + arg1 );
            // Refreshes the matching ActivityModel at once but sends its update notification from
            // the main thread; both lookups expect a model of that type to exist.
            ActivityModel.All.Find( x => x.type == (uint) arg1.TaskType ).Refresh( arg1 );
            Loom.QueueOnMainThread( () => {
                ActivityModel.All.Find( x => x.type == (uint) arg1.TaskType ).NotifyChange( NotifyViewType.update );
            } );
        }
        public override void onTaskAward(String arg1, UInt32 arg2, UInt32 arg3, List<AWARD_INFO> arg4) {
            Debuger.Log( "onTaskAward=" + arg1 + "arg2=" + arg2 + "arg3=" + arg3 );
            TMessage.Notify( (HideComunicationSpinMsg)null );
            // Type 1 always opens both the award view and the share view with the count. Type 2
            // opens the award view only on the success text and otherwise shows the server text as
            // a toast on the main thread.
            if ( arg2 == 1 ) {
                TMessage.Notify( new ShowAwardViewMsg() {
                    ActivictType = (int) arg2 ,
                    ShareNum = (int) arg3
                } );
                TMessage.Notify( new ShareActivityViewMsg() {
                    ShareNum = (int) arg3
                } );
            }
            else if ( arg2 == 2 ) {
                if ( arg1 == "成功" ) {
                    TMessage.Notify( new ShowAwardViewMsg() {
                        ActivictType = (int) arg2 ,
                        ShareNum = (int) arg3
                    } );
                }
                else {
                    Loom.QueueOnMainThread( () => {
                        UIViewSingleton<ToastManager>.Instance.Show( arg1 );
                    } );
                }
            }
            else if ( arg2 == 3 ) {
                // Type 3 logs the items, then stores the award list and arg3 as the award id on
                // WishTreeModel before GetTaskAwardInfoMsg is sent.
                arg4.ForEach( x => {
                    Debuger.LogFormat( "awardItem={0},awardnum={1}" , x.ItemType , x.ItemNum );
                } );
                WishTreeModel.aWARD_INFOs = arg4;
                WishTreeModel.AwardId = (int) arg3;
                TMessage.Notify( (GetTaskAwardInfoMsg)null );
            }

        }
        public override void onTaskInfo(TASK_INFO arg1) {
            Debuger.LogFormat( "onTaskType={0},finshnum={1},canaward={2}" , arg1.TaskType , arg1.FinishNum , arg1.CanAward );
            // Only wish tree tasks are handled: FinishNum becomes the paid lottery count and
            // CanAward the free count.
            if ( arg1.TaskType == 3u ) {
                WishTreeModel.payLottoNum = (int) arg1.FinishNum;
                WishTreeModel.FreeLottoNum = (int) arg1.CanAward;
                TMessage.Notify( (SetAwardNumInfoMsg) null );
                TMessage.Notify( (UpdateWishImageMsg)null );

            }
        }
        public override void onTaskList(List<TASK_INFO> arg1) {
            Debuger.Log( "onTaskList=" + arg1.Count );
            arg1.ForEach( info => {
                if ( info.TaskType == 1u || info.TaskType == 2u ) {//分享和公众号活动
                    ActivityModel activity = ActivityModel.All.Find( x => x.type == info.TaskType );
                    // A missing activity is constructed from the info's type, finish count, award
                    // flag and end time; an existing one is refreshed.
                    if ( activity == null )
                        new ActivityModel( (int) info.TaskType , (int) info.FinishNum , (int) info.CanAward , (int) info.Endtime );
                    else
                        activity.Refresh( info );
                }
                if(info.TaskType == 3u ) {
                    Debuger.LogFormat( "finshNum={0},CanAward={1}" , info.FinishNum , info.CanAward );
                    WishTreeModel.payLottoNum = (int)info.FinishNum;
                    WishTreeModel.FreeLottoNum = (int)info.CanAward;
                    TMessage.Notify( (UpdateWishImageMsg)null );
                }
            } );
        }
    }
}
