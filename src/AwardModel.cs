/*
 * An award entry with an icon name, a count and a display name, listed through the framework's
 * GetAll.
 */
using CoreFramework;
using System.Collections.Generic;
using UnityEngine;


public class AwardModel : Model
{
  public string icon;
  public long num;
  public string name;

  public static List<AwardModel> All
  {
    get
    {
      return GetAll<AwardModel>();
    }
  }
}
