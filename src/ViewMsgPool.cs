/*
 * Declares one message class per view event, mostly derived from Simple_Msg, so the class type
 * itself identifies the event. Classes with empty bodies are pure signals that carry no data. In
 * the others, whoever creates the message must fill the public fields, which hold models,
 * positions, counts or server results for the receiver.
 */
using System;
using UnityEngine;

public class CreateGuardianMsg : Simple_Msg
{
    public bool isSelf;
}
#region 管家
public class GuardianPauseMsg : Simple_Msg { }
public class CheckGuardianBubbleMsg : Simple_Msg { }
public class ShowGuardianLogMsg : Simple_Msg { }
public class ClearGuardianLogMsg : Simple_Msg { }
#endregion
public class ShowComposePetViewMsg : Simple_Msg { }
public class UpdateShowPetViewMsg : Simple_Msg { }
public class ShowHotUpdateProgressMsg : Simple_Msg
{
    public double progress;
}
public class ShowHotUpdateTextMsg : Simple_Msg
{
    public string content;
}
#region 主界面按钮
public class ActiveMainViewBtnsMsg : Simple_Msg { }
public class DeactiveMainViewBtnsMsg : Simple_Msg { }
#endregion

public class HideARCaptureMsg : Simple_Msg { }
public class OpenMapActivityMsg : Simple_Msg { }
public class GetARPlaceInfosRespMsg : Simple_Msg { }
public class ShowBindAccountViewMsg : Simple_Msg { }
public class HideBindAccountViewMsg : Simple_Msg { }
public class GetMyPetInfosRespMsg : Simple_Msg { }
public class ShowModifyUserInfoViewMsg : Simple_Msg { }


public class StartGetFriendInfo : Simple_Msg{}
public class ShowComunicationSpinMsg : Simple_Msg { }
public class HideComunicationSpinMsg : Simple_Msg { }

public class UpdateHouseProMsg : Simple_Msg
{
    public int num;

}
public class AddItemViewMsg : Simple_Msg
{
    public ItemModel model;
}
public class ShowFriendListSpinMsg : Simple_Msg { }
public class HideFriendListSpinMsg : Simple_Msg { }
#region 好友-农场  loading
public class ShowLoadingFriendFarmMsg : Simple_Msg { }
public class HideLoadingFriendFarmMsg : Simple_Msg { }
#endregion

public class ShowMaskMsg : Simple_Msg { }
public class HideMaskMsg : Simple_Msg { }


public class OnSendMessage_Msg: Simple_Msg
{
    public string message;
}

public class ShowFirstLoginConfigViewMsg : Simple_Msg { }
public class HideFirstLoginConfigViewMsg : Simple_Msg { }

#region  宝箱领取，宠物出现/消失
public class ShowAllRoadPetsMsg : Simple_Msg { }
public class HideAllRoadPetsMsg : Simple_Msg { }

public class UpdateMsgNum : Simple_Msg { }
public class UpdateBoxItemView : Simple_Msg { }

public class InitMsgNum : Simple_Msg
{
    public int ReadNum;
}
#endregion 宝箱领取

public class CreateFarmPetMsg : Simple_Msg
{
    public PetModel model;
}

public class CreateFarmKYTBMsg : Simple_Msg
{
    public ItemModel model;
}

public class CreateItemViewMsg : Simple_Msg { }

public class InviteAStoleBRespMsg : Simple_Msg { }
public class ShowBuyGuardianViewMsg : Simple_Msg
{
    public NotifyViewType notifyView;
}
public class ECoinAwardAfterCapture : Simple_Msg
{
    public double count;
}

public class ShowBuySeedTankViewMsg : Simple_Msg
{
    public ProductModel info;
}


/// <summary>
/// [NonSerialized] tells serializers that honor the attribute to skip this LandModel, so only the
/// in-memory message carries it.
/// </summary>
public class ShowGiveLandInfoViewMsg : Simple_Msg
{
    [NonSerialized]
    public LandModel _landInfo;
}

public class HideGiveLandInfoViewMsg : Simple_Msg
{

}
public class ShowGiveLandInfoDetailViewMsg : Simple_Msg
{
    /// <summary>
    /// Same in-memory-only LandModel field as in ShowGiveLandInfoViewMsg.
    /// </summary>
    [NonSerialized]
    public LandModel _landInfo;
}
public class FilterWorldsMsg : Simple_Msg
{
    public string[] filterworlds;
}

public class ShowAllFencePetsMsg : Simple_Msg { }
public class HideAllFencePetsMsg : Simple_Msg { }

#region AR模式
/// <summary>
/// Carries the chosen ARSpotInfo; reading spot.petDesc builds or looks up the pet description at
/// the moment it is read.
/// </summary>
public class ShowARCaptureMsg : Simple_Msg
{
    public ARSpotInfo spot;
}
public class CapturePetRespMsg : Simple_Msg
{
    public bool succ;
    public string reason;
    public bool hasPayback;
    public AwardType awardType;
    public double count;
}
#endregion

#region  购买
public class BuyProductSuccessRespMsg : Simple_Msg
{
    public string ret;
    public int buyType;
    public int updatedProductNumber; //购买成功后更新商品的数量
}
#endregion

public class GameInitMsg : Simple_Msg
{
    public NotifyViewType notifyView;
}

public class SendToSawPanel : Simple_Msg
{
    public ItemModel model;
}

public class SendToEnlargePanel : Simple_Msg
{
    public LandTypeModel model;
    /// <summary>
    /// Besides the LandTypeModel, carries the Transform of the selected object, which is a live
    /// Unity object reference and not copied data.
    /// </summary>
    public Transform seleTransform;
}

public class GetBuyEggModelResoMsg : Simple_Msg
{
    public NotifyViewType notifyView;
}

/// <summary>
/// Derives from Int_Base_Msg rather than Simple_Msg and adds ferType to whatever that base class
/// carries.
/// </summary>
public class ShowFerEffectMsg : Int_Base_Msg
{
    public LandEffectType ferType;
}

#region 气泡相关
public class GuardianHarvestMsg : Simple_Msg
{
    public string paystr;
    public string UUID;
    public int isRead;
}

public class DelayMessage : Simple_Msg
{
    public string msgStr;
}
/// <summary>
/// Inherits paystr, UUID and isRead from GuardianHarvestMsg, so it carries the same payload under a
/// separate message type.
/// </summary>
public class ShowGuardianBubbleMsg : GuardianHarvestMsg
{

}
public class ShowGuardianBubble : Simple_Msg
{

}
public class HideLandBubble : Simple_Msg
{

}
public class HideGuardianBubble : Simple_Msg
{

}
#endregion

public class StoleTreeRespMsg : Simple_Msg { }
/// <summary>
/// Wraps the AcceptShakeResp row, whose IsFull and IsEnd fields are ints rather than bools.
/// </summary>
public class ShakeTreeRespMsg : Simple_Msg
{
    public AcceptShakeResp resp;
}
public class GoToFriendFarmMsg : Simple_Msg
{
    public long  DBId;
}
/// <summary>
/// Adds an int timeStamp to the String_Base_Msg payload, the same int type that PushCache uses for
/// its keys.
/// </summary>
public class PushCommonMsg : String_Base_Msg
{
    public int timeStamp;
}
#region 好友菜单相关
public class ShowFriendItemMenuMsg : Simple_Msg
{
    public FriendModel info;
    public Vector3 worldPos;
}
public class ShowGiveFriendSkinMsg : Simple_Msg
{
    public FriendModel info;
    public Vector3 worldPos;
}

public class HideGiveFriendSkinMsg : Simple_Msg
{}

public class ShowItemMenuMsg : Simple_Msg
{
    public ItemModel model;
    public Vector3 worldPos;
}

public class HideItemMenuMsg : Simple_Msg
{}

public class HideFriendItemMenuMsg : Simple_Msg
{}
#endregion

public class ShowRankViewMsg : Simple_Msg
{
}

public class UpdateRankModel : Simple_Msg
{
    public RankDefaultTab rankDefault;
    public RankTypeTab rankType;
}

public class ShowLandEffectMsg : Simple_Msg
{
     public int landindex;
     public LandEffectType type;
     /// <summary>
     /// count is typed object, so a sender may box any value type, and the receiver must unbox it
     /// as exactly the type that was boxed.
     /// </summary>
     public object count;
}

public class ShowCoinEffectMsg : Simple_Msg
{
      public int landindex;
      public int count;
}

//判断别人是否可以偷地请求回应
public class CheckAStoleBRespMsg : Simple_Msg
{
    public bool canStole;
}


public class InquireEcoinRespMsg : Simple_Msg
{
    public float eCoin;
}
