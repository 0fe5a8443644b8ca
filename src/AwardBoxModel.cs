/*
 * Exposes the AwardBoxModel instances held by the framework's GetAll lookup.
 */
using CoreFramework;
using System.Collections.Generic;
using UnityEngine;

public class AwardBoxModel : Model
{

  public static List<AwardBoxModel> All
  {
    get
    {
      return GetAll<AwardBoxModel>();
    }
  }
}
