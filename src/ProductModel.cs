/*
 * A shop product built from a ProductDesc table row, copying its price, type, display text and
 * time arrays. Static helpers filter All by product type and find the product with ItemID 6001,
 * building one from the desc table when none is listed. The item description is loaded lazily from
 * the item table by ItemID.
 */
using System;
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;



public class ProductModel : Model {
    public int ID;
    public int ItemID;
    public string Name;
    public int priceType;
    public double Value;
    public string Type;
    public int Num;
    public string Icon;
    public string Desc;
    public int Pay;
    public int[] limitTime;
    public int[] activityTime;
    public int activityValue;
    public int order;
    public string ShowTime;
    public string ShowGet;
    public ProductType productType;
    private ItemDesc _itemDesc;

    public ProductModel(ProductDesc productDesc) {
        this.ID = productDesc.ID;
        this.ItemID = productDesc.ItemID;
        this.Icon = productDesc.Icon;
        this.Name = productDesc.Name;
        this.Value = productDesc.priceValue;
        this.priceType = productDesc.priceType;
        this.productType = productDesc.productType;
        this.Num = productDesc.Num;
        this.Pay = productDesc.Pay;
        this.Type = productDesc.Type;
        this.Desc = productDesc.Desc;
        this.ShowGet = productDesc.ShowGet;
        this.ShowTime = productDesc.ShowTime;
        // The arrays are shared with the ProductDesc, not copied.
        this.limitTime = productDesc.limitTime;
        this.order = productDesc.order;
        this.activityTime = productDesc.activityTime;
        this.activityValue = productDesc.activityValue;
    }
    #region members
    public static List<ProductModel> All {
        get {
            return GetAll<ProductModel>();
        }
    }

    /// <summary>
    /// Filters the static All list; the instance it is called on plays no part in the result.
    /// </summary>
    public List<ProductModel> GetProductInfosByType(ProductType productType) {

        return ProductModel.All.FindAll
                (
                    (ProductModel pInfo) =>
                    {
                        if (pInfo.productType == productType)
                        {
                            return true;
                        }
                        return false;
                    }
               );

    }

    public static ProductModel phoenixModel {
        get {
            Debug.Log("phoenixModel:" + ProductModel.All.Count);
            // Matches listed products on ItemID, while the fallback below searches the desc table
            // by ID, so each needs 6001 in its own field.
            var model = ProductModel.All.Find( x => 
            {
                Debug.Log(x == null);
                return x.ItemID == 6001 ;
            });

            if(model == null) {
                // The fallback instance is returned without being stored, so every call without a
                // listed match builds a new one. The constructor needs a desc row with that ID.
                model = new ProductModel(GameService.data.productDescList.Find(pd => pd.ID == 6001));
            }
            return model;
        }
    }

    public ItemDesc itemDesc {
        get {
            // Cached after the first lookup; a later change to ItemID does not refresh it.
            if (_itemDesc == null) {
                _itemDesc = GameService.data.itemDescList.Find(id => id.ID == ItemID);
            }
            return _itemDesc;
        }
    }


    #endregion
}
