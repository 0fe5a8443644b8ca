/*
 * Holds app-wide state in public static fields that any code can read or write directly, with no
 * locking or change notification. This covers connection and login flags, friend and pet
 * selections, message counters, an Android object and download progress values.
 */
using System.Collections.Generic;
using UnityEngine;
using KBEngine;
using CString;
using System;

public static class UICache
{
    public static bool isConnectingServer = false;//断线中
    public static bool isGiveFruit = false;
    public static bool isFristFrient = false;
    public static ItemModel itemModel = null;
    /// <summary>
    /// 连接服务器成功后, 需要请求数据服务器版本
    /// </summary>
    public static bool toGetVersionAfterConnectServer = false;
    public static bool toUserLoginAfterConnectServer = false;
    public static long IsGiveFriendItemUuid;
    public static int WareHouseNewAwardNum = 0;
    public static bool toShowFriendListView = false;
    public static bool toShowShakeCountdownView = false;
    public static bool showingGiveLandInfoView = false;
    public static bool inFriendFarmToShaking = false;
    public static bool IsShowFeedPet_Warehouse = false;
    public static bool IsShowWarehouse = false;
    public static bool inFriendFarmToSteal = false;
    public static bool isGuardianBubble = false;
    public static long stealDBID;
    public static PushMessage pushinfo;
    public static GameObject delFriendItemGo = null;
    public static GameObject delFriendMessageItemGo = null;
    public static bool IsFriendToggle = false;
    public static bool IsPromoteToggle = false;


    /// <summary>
    /// isLogin and isRankEnd start as true, unlike most flags here, so a read before any assignment
    /// sees true.
    /// </summary>
    public static bool isLogin = true;
    public static bool isRankEnd = true;
    public static FriendModel currSelectFriend;
    public static FriendModel currVisitFriend;
    public static long FriendDbid;
    public static int ShakeCountNum = 0;
    public static int buyProductNumber = 0;
    public static bool isFirstLoad = true;
    ///绑定账号界面返回领奖界面标示
    public static bool isBindingAccount;
    public static bool isShowGiveFriendSkin = false;
    public static bool isHarvestPetUpdate = false;

    public static int landIndexToEnlarge = 0;
    public static int coinsToEnlarge = 0;
    public static int useFertilizerCount = 0;

    /// <summary>
    /// msgCount is stored on its own rather than summed from the three counters below, so it
    /// changes only when assigned.
    /// </summary>
    public static int msgCount = 0;//好友消息总条数
    public static int msgComonCount = 0;//普通消息
    public static int msgConSCount = 0;//中介消息
    public static int msgGiftCount = 0;//好友赠礼
    public static byte gender = 0;//用户性别

    public static bool onFriendMyGuardian;//是否在好友农场领取过水果
    public static long timeSpan = 0;//给好友免费水果CD

    public static int unreadFriendMsgCount = 0;
    public static bool isKicked = false;

    public static int RankUpdateTime;//锄地排行更新时间
    public static bool IsUpdateDate = false;//是否更新锄地活动时间

    public static List<PET_MAP_INFO> petMapInfos = null;
    public static PET_SELF_INFO petSelfInfo = null;
    /// <summary>
    /// Defaults to MOVE_PET_SELF until code assigns another request type.
    /// </summary>
    public static ReqMapPetType reqMapPetType = ReqMapPetType.MOVE_PET_SELF;
    public static ARSpotInfo arSpotInfo;

    /// <summary>
    /// Holds a Java-side object reference and stays null until assigned.
    /// </summary>
    public static AndroidJavaObject mapPlaceArr;
    ///下载速度
    public static string DownLoadSpeed;


    public static string NoticeIfon;
    public static long TotalBytes;
    /// <summary>
    /// VersionManager writes this into its file-size label on every hot-update progress message. It
    /// also shows DownLoadSpeed while its bar sits strictly between 0 and 1.
    /// </summary>
    public static string totalFileSizeStr;
    public static long BytesReceived;

    /// <summary>
    /// Until assigned, this equals DateTime.MinValue.
    /// </summary>
    public static DateTime buildStartTime;
}
