/*
 * Serializable record of one land type: id, name, value, use count, price type, and per-land
 * output, earnings and steal-harvest arrays, plus a scene Transform.
 */
using CoreFramework;
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class LandTypeModel : Model
{
  public int ID, Value,useNum,priceType;
  public string LandType;
  public Transform   MyLandTypeTran;
  public int[] output,earnings, StealHarvest;
  public LandTypeModel(int id,string landType,int value, int UseNum, int PriceType, int[] Output, int[] Earnings, int[] stealHarvest)
  {
    ID = id;
    LandType = landType;
    Value = value;
    useNum = UseNum;
    priceType = PriceType;
    // The arrays are stored by reference, so later changes to the caller's arrays show through
    // here.
    output = Output;
    earnings = Earnings;
    StealHarvest = stealHarvest;

  }

  public static List<LandTypeModel> All
  {
    get
    {
      return GetAll<LandTypeModel>();
    }
  }
  
}
