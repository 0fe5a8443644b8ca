/*
 * Holds one egg purchase offer: ids, icon, pay amount, price and price type, all set by the
 * constructor. A static All list comes from GetAll, and a static flag reads the user's
 * first-recharge state.
 */
using CoreFramework;
using System.Collections.Generic;
using UnityEngine;


public class BuyEggModel : Model
{

    public int ID;
    public int ItemID;
    public string icon;
    public ulong payNum;
    public ulong price;
    public int priceType;

    /// <summary>
    /// True only while UserInfo.instance.isFirstRecharge is 0; any other value reads as false.
    /// </summary>
    public static bool IsfristBuy
    {
        get
        {
            return UserInfo.instance.isFirstRecharge == 0 ? true : false;
        }
    }

    public BuyEggModel(int id,int _itemid, string _icon, ulong _payNum, ulong _price,int _priveType)
    {
        ID = id;
        ItemID = _itemid;
        icon = _icon;
        payNum = _payNum;
        price = _price;
        priceType = _priveType;
    }

    public static List<BuyEggModel> All
    {
        get
        {
            return GetAll<BuyEggModel>();
        }
    }

}
