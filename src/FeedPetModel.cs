/*
 * Tracks each farm plot (placeIndex): the item it holds, its growth stage, the end of eating, and
 * the comma-separated dbids of friends who stopped by, refreshed from KBEngine FARM_INFO records.
 * Instance getters look up the plot's LandSeedDesc in GameService.data and use the position of
 * currentState in its stage array to derive the stage duration and stage enum. Static helpers scan
 * every registered plot to answer whether any is hungry, ripe, free or playing fumo. Refresh sets
 * the fields and notifies the view only when one is bound, and CompareTo orders plots by
 * placeIndex.
 */
using System.Collections.Generic;
using System;
using KBEngine;
using UnityEngine;
using CoreFramework;

public class FeedPetModel : Model, IComparable<FeedPetModel>
{
    public int itemId;             //0
    public int placeIndex;         //1 位于第几块地
    public int currentState;       //2
    public int remainSec;          //3
    public int stageEndTime;       //4
    public int eatingEndTimeStamp;  //5
    public string StrokeList;   //6 停留好友列表(dbids)
    public bool isBuy;            //7 是否有农场
    public bool isPlayingfumo;

    /// <summary>
    /// Returns true as soon as any plot has isPlayingfumo set; Refresh clears the flag on each plot
    /// it updates.
    /// </summary>
    public static bool isPlayFumo()
    {
        List<FeedPetModel> all = FeedPetModel.All;

        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].isPlayingfumo)
            {
                return true;
            }
        }
        return false;
    }
    //-----cache---
    private LandSeedDesc _landSeedDesc;
    public LandSeedDesc LandSeedDesc
    {
        get
        {
            // The cached description is reused until itemId changes; a lookup that finds nothing
            // leaves null and is retried on every access.
            if (_landSeedDesc == null || _landSeedDesc.ItemID != itemId)
            {
                _landSeedDesc = GameService.data.landSeedDescList.Find(desc => desc.ItemID == itemId);
            }
            return _landSeedDesc;
        }
    }

    public int duration
    {
        get
        {
            if (LandSeedDesc == null) return 0;
            // stage holds state values and time holds seconds at the same index, so the position
            // of currentState picks the duration; e.g. stage [1,2,3] with currentState 2 gives
            // index 1 and returns time[1].
            int stageIndex = Array.FindIndex(LandSeedDesc.stage, i => i == currentState);
            Debuger.Log("stageIndex=" + stageIndex + "currentState=" + currentState);
            int durationSecond = LandSeedDesc.time[stageIndex];
            return durationSecond;
        }
    }

    public static float FeetAniTime()
    {
        // Sums every stage time of the description with ItemID 4050, dividing each by 60; e.g.
        // times of 120 and 180 give 2 + 3 = 5.
        LandSeedDesc desc = GameService.data.landSeedDescList.Find(x => x.ItemID == 4050);
        float time = 0;
        for (int i = 0; i < desc.time.Length; i++)
        {

            time += desc.time[i] / 60f;
        }
        return time;
    }

    /// <summary>
    /// Rebuilds the single friendsDbid list on every read, so a list returned earlier is cleared
    /// and refilled; pieces that fail to parse, such as an empty string from a trailing comma, are
    /// logged and skipped.
    /// </summary>
    public List<long> StrokS
    {
        get
        {
            if (friendsDbid == null)
            {
                friendsDbid = new List<long>();
            }

            friendsDbid.Clear();
            long n;
            string[] ss = StrokeList.Split(',');
            foreach (string s in ss)
            {
                if (long.TryParse(s, out n))
                {
                    friendsDbid.Add(n);
                }
                else
                {
                    Debuger.Log("n=" + s);
                }
            }

            return friendsDbid;
        }
    }

    public bool IsStrok()
    {
        // True only when the current user's dbid is not listed and fewer than 10 dbids are listed;
        // each StrokS access reparses StrokeList.
        return !StrokS.Exists(x => x == (long)UserInfo.instance.dbid) && (StrokS.Count < 10);
    }

    //是否饥饿
    public bool IsHungry
    {
        get
        {
            // IsHungry and IsEatIng split an occupied plot (non-zero itemId) on whether
            // eatingEndTimeStamp is zero; an empty plot is neither.
            bool isHungry = (eatingEndTimeStamp == 0) && (itemId != 0);
            return isHungry;
        }
    }

    //是否成熟
    public bool IsRipe
    {
        get
        {
            // Only state 8 counts as ripe; Refresh stores the server stage plus 1.
            return currentState == 8 && itemId != 0;
        }
    }

    public bool IsEatIng
    {
        get
        {
            bool isEatIng = ((eatingEndTimeStamp != 0) && (itemId != 0));
            return isEatIng;
        }
    }

    public static bool isHungryFarm()
    {
        for (int i = 0; i < All.Count; i++)
        {
            // Both scans also require the global farm state to be normal, so any other farm state
            // makes them false whatever the plots hold.
            if (All[i].IsHungry && GameService.state.farmState == FarmState.normal)
            {
                return true;
            }
        }
        return false;
    }

    public static bool isRipeFarm()
    {
        for (int i = 0; i < All.Count; i++)
        {
            if (All[i].IsRipe && GameService.state.farmState == FarmState.normal)
            {
                return true;
            }
        }
        return false;
    }

    public static bool isHaveFreeFarm()
    {
        bool haveFreeFarm = false;
        // Free means bought but empty (itemId 0); the scan visits every plot even after a match.
        All.ForEach(info =>
        {

            if (info.itemId == 0 && info.isBuy)
            {

                haveFreeFarm = true;
            }

        }); return haveFreeFarm;
    }

    private List<long> friendsDbid;

    public FeetPetState treeState
    {
        get
        {
            if (LandSeedDesc == null) return FeetPetState.none;
            // Uses the same index lookup as duration, but parses the stage name at that index into
            // FeetPetState, so names must match enum members exactly or Enum.Parse throws.
            int stageIndex = Array.FindIndex(LandSeedDesc.stage, i => i == currentState);
            string stageName = LandSeedDesc.stageName[stageIndex];
            return (FeetPetState)Enum.Parse(typeof(FeetPetState), stageName);
        }
    }

    public string CurrentState
    {
        get
        {
            // Maps states 1 to 7 to a numeral string; any other value, including 0 and the ripe
            // state 8, falls back to the numeral for 1.
            switch (currentState)
            {
                case 1:
                    return "一";
                case 2:
                    return "二";
                case 3:
                    return "三";
                case 4:
                    return "四";
                case 5:
                    return "五";
                case 6:
                    return "六";
                case 7:
                    return "七";
                default:
                    return "一";
            }
        }
    }

    public FeedPetModel(int index, bool isbuy = false)
    {
        placeIndex = index;
        isBuy = isbuy;
    }

    public bool isEating
    {
        get
        {
            // Unlike IsEatIng, this compares simulated server time with the end stamp, so it turns
            // false once that time passes even while the stamp is non-zero.
            return MonoSingleton<GameTimeManager>.Instance.simServerTimeStamp < eatingEndTimeStamp;
        }
    }

    public static List<FeedPetModel> All
    {
        get
        {
            return Model.GetAll<FeedPetModel>();
        }
    }

    public static List<FeedPetModel> AllSort
    {
        get
        {
            return Model.GetAll<FeedPetModel>(true);
        }
    }

    public int CompareTo(FeedPetModel target)
    {
        // Only placeIndex decides the order; plots with equal indices compare as 0.
        if (this.placeIndex.CompareTo(target.placeIndex) != 0)
        {
            return this.placeIndex.CompareTo(target.placeIndex);
        }
        return 0;
    }

    public static FeedPetModel GetFeedModelFromItemId(int placeId)
    {
        // Matches on placeIndex, returning the first plot with that index or null.
        return All.Find(model => model.placeIndex == placeId);
    }

    public static UInt32 BuyPlaceId(int feetindex)
    {
        // A non-zero index is returned unchanged; for 0 the first bought, empty plot in AllSort
        // order is chosen, e.g. plot 1 occupied and plot 2 bought and empty gives 2, and 0 is
        // returned when none qualifies.
        if (feetindex != 0)
        {
            return (UInt32)feetindex;
        }

        List<FeedPetModel> info = FeedPetModel.AllSort;
        for (int i = 0; i < info.Count; i++)
        {
            Debuger.Log("BuyPlaceId1=" + info[i].placeIndex);
            if (info[i].isBuy && info[i].itemId == 0)
            {
                Debuger.Log("BuyPlaceId=" + info[i].placeIndex);
                return (UInt32)info[i].placeIndex;
            }
        }
        return 0;
    }


    //------------game---------------
    public void Refresh(FARM_INFO fARM_INFO, NotifyViewType type = NotifyViewType.update)
    {
        // Every plot refreshed from the server is marked bought.
        isBuy = true;
        itemId = (int)fARM_INFO.ItemType;
        placeIndex = (int)fARM_INFO.ID;
        // Server stages start at 0 while currentState starts at 1, so server stage 0 becomes state
        // 1.
        currentState = fARM_INFO.stage + 1;
        remainSec = (int)fARM_INFO.stageSurplusTime;
        stageEndTime = (int)fARM_INFO.stageEndTime;
        eatingEndTimeStamp = (int)fARM_INFO.eatEndtime;
        StrokeList = fARM_INFO.StrokeList;
        this.isPlayingfumo = false;
        Debuger.Log(ToString());
        //刷新界面
        if (this.hasBind)
        {
            NotifyChange(type);
        }
    }

    public override string ToString()
    {
        return string.Format("[FeedPetModel=> isBuy={0},itemId={1},placeIndex={2},currentState={3},remainSec={4},stageEndTime={5},eatingEndTime={6},StrokeList={7}]", isBuy, itemId, placeIndex, currentState, remainSec, stageEndTime, eatingEndTimeStamp, StrokeList);
    }

}
