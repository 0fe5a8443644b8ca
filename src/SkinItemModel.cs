/*
 * Represents one unit of a skin item, identified by uuid and index, created by ItemModel for each
 * unit it holds and linked back to an inventory entry through itemId.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreFramework;

public class SkinItemModel : Model
{
    public int itemId;
    public int index;
    public bool isFirstModel;
    public long uuid;

    public SkinItemModel(int ItemId,int Index,long uuid, bool isfirstModel = false)
    {
        itemId = ItemId;
        index = Index;
        this.isFirstModel = isfirstModel;
        this.uuid = uuid;
        Debuger.Log(string.Format("创建SkinItemModel item={0} index={1}", itemId, index));
    }

    public void ModelReset()
    {
        // Clears uuid and itemId but keeps index and isFirstModel.
        uuid = 0;
        itemId = 0;
    }

    public ItemModel ItemInfo
    {
        get
        { 
            // Matches on item type, not uuid, so it returns the first inventory entry of that
            // type.
            return ItemModel.All.Find(model => model.itemId == itemId);
        }
    }

    public static List<SkinItemModel> All
    {
        get
        {
            return Model.GetAll<SkinItemModel>();
        }
    }
}
