/*
 * Mirrors the player's inventory: each ItemModel is one server item (uuid, type id, count, state,
 * end time, property) refreshed from KBEngine ITEM_INFO, and static helpers scan the shared
 * registry to find items by type or uuid and to decide whether farm, fruit or present items are
 * held. Descriptions from GameService.data are cached per instance on first use. Refresh also
 * creates one SkinItemModel per unit for items passing the type check in GreatSkinModel, then
 * queues NotifyChange on the main thread. ItemFriendModel keeps a lighter record of uuid, type and
 * count in its own registry.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using CoreFramework;

public class ItemModel : Model
{
    public long uuid;               //道具Id(id,Index)
    public int itemId;              //道具Id(id,Index)
    public int num;                 //道具数量
    public int state;               //状态
    public int endTime;             //结束时间
    public int Property;              //属性值
    public static ItemModel _phoenixModel;

    //-----CACHE---
    private ProductDesc _productDesc;
    /// <summary>
    /// Both caches are filled from itemId on first read and kept afterwards; Refresh does not reset
    /// them.
    /// </summary>
    private ItemDesc _itemDesc;

    public static bool existFarmItem
    {
        get
        {
            // True when any item of the five listed PetType ids has a non-zero count.
            for (int i = 0; i < All.Count; i++)
            {
                if (All[i].itemId == (int)PetType.NanShiTang || All[i].itemId == (int)PetType.NvShiTang || All[i].itemId == (int)PetType.TongYongTang)
                {
                    if (All[i].num != 0)
                    {
                        return true;
                    }
                }
                if (All[i].itemId == (int)PetType.BeiHuoNiang || All[i].itemId == (int)PetType.FuZhuHuoNiang)
                {
                    if (All[i].num != 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public static bool existFruitItem
    {
        get
        {
            for (int i = 0; i < All.Count; i++)
            {
                // Fruit counts only with a non-zero num.
                if (All[i].itemId == (int)PetType.Fruit && All[i].num != 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static bool IsSkin(long Uuid)
    {
        // An unknown uuid gives false; otherwise the item description's info type is compared with
        // skin.
        ItemModel model = ItemModel.All.Find(item => item.uuid == Uuid);
        if (model == null)
            return false;

        UnityEngine.Debug.Log("isSkin:" + model.itemDesc.itemInfoType);
        return model.itemDesc.itemInfoType == ItemInfoType.skin;
    }

    public static bool IsCurrentSkin(long Uuid)
    {
        return UserInfo.instance.skin == Uuid;
    }

    public static bool IsCurrentSkin(SkinItemModel skin)
    {
        // With no skin selected (skin 0) the Cat item counts as current; otherwise the uuids must
        // match.
        if(UserInfo.instance.skin == 0 && skin.itemId == (int)PetType.Cat)
        {
            return true;
        }
        return UserInfo.instance.skin == skin.uuid;
    }

    //当前使用的皮肤模型
    public static ItemModel UserSkinModel
    {
        get
        {
            // Skin 0 means none selected and gives null; otherwise the first item with that uuid,
            // or null.
            return UserInfo.instance.skin == 0 ? null : ItemModel.All.Find(x => x.uuid == UserInfo.instance.skin);
        }
    }

    public bool isKYTB  //是否凯悦糖宝物
    {
        get
        {
            return GameTool.IsKYTB((PetType)itemId);
        }
    }
    
    public static ItemModel KaiModel
    {
        get
        {
            return ItemModel.All.Find(im => im.itemId == (int)PetType.Kai);
        }
    }

    public static ItemModel YuanModel
    {
        get
        {
            return ItemModel.All.Find(im => im.itemId == (int)PetType.Yuan);
        }
    }

    public static ItemModel TongModel
    {
        get
        {
            return ItemModel.All.Find(im => im.itemId == (int)PetType.Tong);
        }
    }

    public static ItemModel BaoModel
    {
        get
        {
            return ItemModel.All.Find(im => im.itemId == (int)PetType.Bao);
        }
    }

    public static bool existPropItem
    {
        get
        {
            //是否显示凤凰链
            bool active = float.Parse(GameService.data.peizhiResList.Find(x => x.Name == "显示凤凰链").GetValue) == 1;
            bool isHaveItem = false;
            // Any present-type item with a non-zero count sets isHaveItem, but an enabled Phoenix
            // with a non-zero count returns true first.
            for (int i = 0; i < ItemModel.All.Count; i++)
            {
                if (ItemModel.All[i].itemDesc.itemInfoType == ItemInfoType.present && ItemModel.All[i].num != 0)
                {
                    isHaveItem = true;
                }
            }
            if (active && ItemModel.PhoenixModel.num != 0)
            {
                return true;
            }
            return isHaveItem;
        }
    }

    public static ItemModel PhoenixModel
    {
        get
        {
            return ItemModel.All.Find(im => im.itemId == (int)PetType.Phoenix);
        }
    }

    public ItemModel() { }

    private void GreatSkinModel()
    {
        // Items of any other ItemType get no skin models.
        if (itemDesc.ItemType != "皮肤")
        {
            return;
        }
        // Creates one SkinItemModel per unit, indexed 0 to num-1, skipping uuid and index pairs
        // already present; e.g. num rising from 2 to 3 creates only index 2.
        for (int i = 0; i < num; i++)
        {
            if (!SkinItemModel.All.Exists(info => info.uuid == uuid && info.index == i))
            {
                SkinItemModel model = new SkinItemModel(itemId, i, uuid);
            }
        }
    }

    public void Refresh(KBEngine.ITEM_INFO data, NotifyViewType type = NotifyViewType.update)
    {
        uuid = (Int64)data.ItemUID;
        itemId = data.ItemType;
        num = (int)data.ItemNum;
        state = data.State;
        endTime = (int)data.EndTime;
        Property = (int)data.Property1;
        Debuger.LogFormat("ItemModel refresh => {0}", ToString());
        // Skin models are created before the view notification is queued.
        GreatSkinModel();
        Loom.QueueOnMainThread(() =>
        {
            NotifyChange(type);
        }, 0f);
    }

    public void ModelReset()
    {
        // Zeroes the server values but keeps itemId, so lookups by item type still find this
        // model.
        uuid = 0;
        num = 0;
        state = 0;
        endTime = 0;
        Property = 0;
    }

    public void ClearModel()
    {
        // Unlike ModelReset, only the count is cleared, and views are notified at once on the
        // calling thread.
        num = 0;
        NotifyChange(NotifyViewType.update);
    }

    public ProductDesc productDesc
    {
        get
        {
            if (_productDesc == null)
            {
                _productDesc = GameService.data.productDescList.Find(pDesc => pDesc.ItemID == itemId);
            }
            return _productDesc;
        }
    }

    public ItemDesc itemDesc
    {
        get
        {
            if (_itemDesc == null)
            {
                _itemDesc = GameService.data.itemDescList.Find(idesc => idesc.ID == itemId);
            }
            return _itemDesc;
        }
    }

    public int GetItemEffect()
    {
        // Returns the first value of the effect matching the first EffectID of this item's
        // description.
        return GameService.data.itemEffectDescList.Find(effectDesc => effectDesc.ID == itemDesc.EffectID[0]).Value[0];
    }

    public static List<ItemModel> All
    {
        get
        {
            return Model.GetAll<ItemModel>();
        }
    }

    public static ItemModel ItemIdToItemModle(int itemid)
    {
        return ItemModel.All.Find(model => model.itemId == itemid);
    }

    public static int UUIdToItemId(long Uuid)
    {
        // Uuid 0 maps to the shengNv item type; otherwise the first item with that uuid supplies
        // the itemId.
        if (Uuid == 0)
        {
            return (int)ItemType.shengNv;
        }
        return ItemModel.All.Find(modle => modle.uuid == Uuid).itemId;
    }

    public static ItemModel UUIdToItemModle(long Uuid)
    {
        // Uuid 0 maps to the model holding the shengNv item type.
        if (Uuid == 0)
        {
            return ItemModel.ItemIdToItemModle((int)ItemType.shengNv);
        }
        return ItemModel.All.Find(modle => modle.uuid == Uuid);
    }

    public override string ToString()
    {
        return string.Format("[ItemModel => ItemType:{0} num:{1} uuid:{2} state:{3} endtime:{4}Property:{5} ]", itemId, num, uuid, state, endTime, Property);
    }
}

public class ItemFriendModel : Model
{
    public long uuid;    //id
    public int itemId;
    public int num;

    public ItemFriendModel()
    {
    }

    public void Refresh(KBEngine.ITEM_INFO data)
    {
        // Copies only uuid, type and count, and sends no view notification.
        uuid = (Int64)data.ItemUID;
        itemId = data.ItemType;
        num = (int)data.ItemNum;
        Debuger.LogFormat("ItemFriendModel refresh => {0}", ToString());
    }

    public override string ToString()
    {
        return string.Format("[ItemModel => ItemId:{0} num:{1} uuid:{2} ]", itemId, num, uuid);
    }

    public static List<ItemFriendModel> All
    {
        get
        {
            return Model.GetAll<ItemFriendModel>();
        }
    }
}
