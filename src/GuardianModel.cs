/*
 * Holds the player's guardian state from a KBEngine GJ_INFO record: which guardian item is owned,
 * its end time and its harvest time. Price and duration come from GameService.data tables, prices
 * from guardian product descriptions cached on first use and duration from the first effect of the
 * item's description. Clear zeroes the three server fields.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreFramework;

public class GuardianModel : Model
{
    public int ItemId;        //类型
    public int endTime;
    public int harvestTime;
    public Vector3 worldPos;
    private List<ProductDesc> _productDescs;
    public bool visible;

    public bool hasBought
    {
        get
        {
            return ItemId != 0;
        }
    }

    public bool isWorking
    {
        get
        {
            // Without a guardian (ItemId 0) it is never working; otherwise a non-zero harvestTime
            // means working.
            if (hasBought == false)
            {
                return false;
            }
            return (harvestTime != 0);
        }
    }

    private List<ProductDesc> productDescs
    {
        get
        {
            if (_productDescs == null)
            {
                // The guardian product list is filtered once and cached for the life of the
                // instance.
                _productDescs = GameService.data.productDescList.FindAll(pinfo => pinfo.productType == ProductType.guardian);
            }
            return _productDescs;
        }
    }

    public int GetGuardianPrice(int itemId)
    {
        // Looks up the price by item id among the cached guardian products only.
        return productDescs.Find(x => x.ItemID == itemId).Value;
    }

    private ItemDesc itemDesc
    {
        get
        {
            return GameService.data.itemDescList.Find(desc => desc.ID == ItemId);
        }
    }

    public int guardianDuarationMinute
    {
        get
        {
            Debuger.Log("ItemId=" + ItemId + "itemDesc.EffectID=" + itemDesc.EffectID[0]);
            // Minutes come from the first value of the effect whose ID is the first EffectID of
            // this guardian's item description, which is looked up again on every read.
            return GameService.data.itemEffectDescList.Find(effectDesc => effectDesc.ID == itemDesc.EffectID[0]).Value[0];
        }
    }

    public void Refresh(KBEngine.GJ_INFO data)
    {
        ItemId = (int)data.GJType;
        endTime = (int)data.GJEndtime;
        harvestTime = (int)data.GJGetEndtime;
        Debuger.Log("Refresh() => " + ToString());
    }

    public void Clear()
    {
        ItemId = 0;
        endTime = 0;
        harvestTime = 0;
    }

    public override string ToString()
    {
        return string.Format("[GuardianModel => type(ItemId):{0} harvestTime:{1} endTime:{2}", ItemId, harvestTime, endTime);
    }
}
