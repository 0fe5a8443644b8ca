/*
 * Holds client state for one farm plot. Refresh fills it from a server LAND_INFO record, parses
 * the comma-separated steal list and can queue a change notification on the main thread. Growth
 * state, stage duration, icon, seed and fertilizer values are derived on demand from static game
 * tables keyed by itemID, stage and landType. A shared selected index and the All list tie each
 * plot's landIndex to its position in that list.
 */
using CoreFramework;
using System;
using System.Collections.Generic;
using KBEngine;
using UnityEngine;

public class LandModel : Model {
    public int landIndex;
    public int landType;
    public int itemID;
    public int stage;
    public int endTime;
    public int Remainnumber;
    public int surpHarvest;
    public int Harvest;
    /// <summary>
    /// Dbids of players already recorded as stealing from this plot; null when the server sent an
    /// empty string.
    /// </summary>
    public ulong[] stealList;
    public bool State;
    public int order;
    public string stealListStr;
    public Vector3 _transPos;
    public int row;
    public int col;


    /// <summary>
    /// Cached seed table row for the current itemID; see landSeedDesc.
    /// </summary>
    private LandSeedDesc _landSeedDesc;

    private bool _isSelected;
    /// <summary>
    /// Shared by all plots; holds the landIndex of the last plot set as selected, and deselecting
    /// does not clear it.
    /// </summary>
    private static int selectedIndex;
    private bool _waitingToBuy;
    /// <summary>
    /// Cached seed item for the current landType; Refresh clears it when landType changes.
    /// </summary>
    private ItemModel _seedModel;

    #region properties
    public Vector3 transPos {
        get {
            return _transPos;
        }
        set {
            _transPos = value;
        }
    }
   
    /// <summary>
    /// All four checks must pass. The tree must be in TreeState.摇树, and more than half the harvest
    /// must remain: Harvest 10 needs surpHarvest 6 or more, since 5 &lt;= 5.0 fails. The current
    /// user's dbid must be absent from stealList, and the land type must not be the excluded
    /// Global.LandType member.
    /// </summary>
    public bool canStole {
        get {
            if (treeState != TreeState.摇树) {
                return false;
            }
            if (surpHarvest <= Harvest * 0.5f) {
                return false;
            }
            if (stealList != null) {
                if (Array.Exists(stealList, dbid => dbid == UserInfo.instance.dbid)) {
                    return false;
                }
            }
            if (landType == (int)Global.LandType.使用后不偷的土地) {
                return false;
            }
            return true;
        }
    }

    public bool notBought { get { return landType == 0; } }
    public bool isEmpty { get { return itemID == 0; } }
    private LandSeedDesc landSeedDesc {
        get {
            // Looks the row up again only when none is cached or itemID has changed since it was
            // cached.
            if (_landSeedDesc == null || _landSeedDesc.ItemID != itemID) {
                _landSeedDesc = GameService.data.landSeedDescList.Find(desc => desc.ItemID == itemID);
            }
            return _landSeedDesc;
        }
    }

    /// <summary>
    /// Finds stage's position in landSeedDesc.stage and parses the stageName at that position as a
    /// TreeState name. The stage must be in the array and the name must match an enum member, or
    /// the indexing or Enum.Parse throws; with no table row the result is TreeState.none.
    /// </summary>
    public TreeState treeState {
        get {
            if (landSeedDesc == null) {
                return TreeState.none;
            }
            int curStageIndex = Array.FindIndex(landSeedDesc.stage, i => i == stage);
            string stageName = landSeedDesc.stageName[curStageIndex];
            return (TreeState)Enum.Parse(typeof(TreeState), stageName);
        }
    }

    public int stageDuration {
        get {
            if (landSeedDesc == null) {
                return 0;
            }
            // Reads the time entry one past the current stage's position. With stage array [1,2,3]
            // and stage 2 the index becomes 2, so time[2] is returned; a stage missing from the
            // array gives -1 + 1 = 0, so time[0].
            int curStageIndex = Array.FindIndex(landSeedDesc.stage, i => i == stage) + 1;
            return landSeedDesc.time[curStageIndex];
        }
    }

    /// <summary>
    /// Matches the art entry by itemID, then uses the stage's position in stageArray to pick the
    /// resource from resArray. It needs an art row for itemID, so ToString only calls it for
    /// bought, non-empty plots.
    /// </summary>
    public string treeIcon {
        get {
            ArtResInfo info = GameService.data.artResInfoList.Find(artInfo => artInfo.Itemid == itemID);
            int curIndex = Array.FindIndex(info.stageArray, i => i == stage);
            return info.resArray[curIndex];
        }
    }
	
    public bool isSelected {
        get {
            return _isSelected;
        }
        set {
            // Unchanged values are skipped, so views are notified only on a real change.
            if (value != _isSelected) {
                _isSelected = value;
                // Only selecting writes the shared index; deselecting leaves it pointing at this
                // plot.
                if (isSelected) {
                    selectedIndex = landIndex;
                }
                NotifyChange(NotifyViewType.update);
            }
        }
    }

    public bool waitingToBuy {
        get {
            return _waitingToBuy;
        }
        set {
            if (value != _waitingToBuy) {
                _waitingToBuy = value;
                NotifyChange(NotifyViewType.update);
            }
        }
    }

    public ItemModel seedModel {
		
		get {
            if (_seedModel == null) {
                // Finds the item description whose land-number limit matches landType, then the
                // owned item with that id. The result is cached until Refresh sees a different
                // landType.
                ItemDesc desc = Data.GetItemDescByLimit("可以使用的土地编号", landType);
                _seedModel = ItemModel.All.Find((
                        (ItemModel model) => model.itemId == desc.ID
                ));
            }
            return _seedModel;
        }
    }	
	
    /// <summary>
    /// Collects every owned ItemModel whose itemId matches one of the item descriptions allowed on
    /// the given land type.
    /// </summary>
    public static List<ItemModel> list_seedModel(int LandType) {

		List<ItemDesc> itemDescs = Data.GetListItemDescByLimit("可以使用的土地编号", LandType);
		List<ItemModel> itemModels =ItemModel.All.FindAll((
				(ItemModel item) =>
				{
					if (itemDescs.Find(x=>x.ID==item.itemId)!=null)
					{
						return true;
					}
					return false;
				}
				)
			);
			return itemModels;
		
	}	
	
    public static LandModel currSelect {
        get {
            // Uses selectedIndex as a position in All, so each plot must sit at the list position
            // equal to its landIndex.
            return All[selectedIndex];
        }
    }

    public ItemDesc ferItemDesc {
        get {
            // A tree in TreeState.摇树 uses the fertilizer description for TreeState.成熟; every other
            // state looks up its own.
            if (treeState == TreeState.摇树) {
                return Data.GetItemDescByLimit("化肥可以使用的阶段", TreeState.成熟);
            } else {
                return Data.GetItemDescByLimit("化肥可以使用的阶段", treeState);
            }
        }
    }

    public int useFertilizerCount {
        get {
            // Takes the first value of the description's usage-count limit array.
            return Data.GetLimitArrayByItemDesc(ferItemDesc, "使用数量")[0];
        }
    }


    #endregion

    #region override
    public void Refresh(LAND_INFO target, bool needNotify, NotifyViewType type = NotifyViewType.update) {
        landIndex = (int)target.ID;
        // Compares before overwriting, so the cached seed model is dropped only when the land type
        // actually changes.
        if (landType != (int)target.LandType) {
            _seedModel = null;
        }
        landType = (int)target.LandType;
        itemID = (int)target.ItemType;
        Remainnumber = (int)target.UseNum;
        stage = (int)target.stage;
        endTime = (int)target.EndTime;
        surpHarvest = (int)target.surpHarvest;
        Harvest = (int)target.Harvest;
        // The server sends State as a number; only 1 maps to true.
        State = target.State == 1 ? true : false; 
        stealListStr = target.StealList;

        Debuger.Log("Refresh:" + this.ToString());

        // Parses the comma list into dbids, e.g. "101,202" becomes [101, 202]; an empty or
        // non-numeric entry makes UInt64.Parse throw.
        if (!stealListStr.IsNullOrEmpty()) {
            string[] stealListStrArray = stealListStr.Split(',');
            stealList = new ulong[stealListStrArray.Length];
            int i = 0;
            Array.ForEach(stealListStrArray,
                (string str) => {
                    stealList[i] = UInt64.Parse(str);
                    ++i;
                });
        } else {
            stealList = null;
        }

        if (needNotify) {
            // Queued through Loom.QueueOnMainThread instead of called directly, so the
            // notification runs on the main thread, and only when needNotify is set.
            Loom.QueueOnMainThread(() => {
                NotifyChange(type);
            });
        }

            
    }

    public static List<LandModel> All {
        get {
            return GetAll<LandModel>();
        }
    }

    public static LandModel GetByLandIndex(int landIndex) {
        // Indexes All by position, with the same ordering requirement as currSelect.
        return All[landIndex];
    }

    /// <summary>
    /// Evaluates treeState and stageDuration too, so logging a plot whose stage is missing from its
    /// seed table throws here.
    /// </summary>
    public override string ToString() {
        return string.Format("[LandModel => id:{0}" +
                                " landType:{1}" +
                                " itemType:{2}" +
                                " stage:{3}" +
                                " treeState={4}" +
                                " endTime:{5}" +
                                " row:{6}" +
                                " col:{7}" +
                                " remainNum:{8}" +
                                " icon:{9}" +
                                ", stealList:{10}" +
                                " harvest:{11}" +
                                " surpHarvest:{12}" +
                                " State:{13}" +
                                " stageDration:{14}" +
                                "]",
                            landIndex, landType, itemID,
                            stage, treeState, endTime, row,
                            col, Remainnumber, (!isEmpty && !notBought) ? treeIcon : "null", stealListStr, 
                            Harvest, surpHarvest, State, stageDuration);
    }
    #endregion
}
