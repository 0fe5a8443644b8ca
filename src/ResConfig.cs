/*
 * Holds names used to look up assets, bundles, scenes and UI panels by string.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResConfig
{
    /*
     * Music 不打包进assetbudle中，里面包含TPL文件，，需做特殊处理
     */
    public static string[] RESDIR = new string[9] { "AUDIO/", "FX/", "GUI/", "TPL/", "MUSIC/", "MODEL/", "ANIMATION/", "TEXTURE/", "OTHER/" };

    /// <summary>
    /// Audio clip names; the values do not follow the constant names, e.g. AUDIO_OK is
    /// "buttonAudio".
    /// </summary>
    public const string AUDIO_OK = "buttonAudio";
    public const string AUDIO_CLOSE = "Close";
    public const string AUDIO_CANCLE = "backbuttonAudio";
    public const string AUDIO_RETURN = "Return";
    public const string AUDIO_HINTNOTICE = "HintNotice";
    /// <summary>
    /// The two background tracks differ only in their trailing digit.
    /// </summary>
    public const string AUDIO_BGM_farm = "backroundAudio1";
    public const string AUDIO_BGM_Ar = "backroundAudio2";

    /// <summary>
    /// Holds the same string as TRAIL_NAME, so changing one without the other makes them refer to
    /// different assets.
    /// </summary>
    public const string GUI_TRAIL = "GUI_Trail";
    public const string GUI_NOTE = "GUI_Note";
    public const string GUI_NOTE1 = "GUI_Note1";
    public const string GUI_NOTE2 = "GUI_Note2";
    public const string GUI_NOTE3 = "GUI_Note3";
    public const string GUI_NOTE4 = "GUI_Note4";
    public const string GUI_NOTE5 = "GUI_Note5";
    public const string GUI_NOTE6 = "GUI_Note6";
    public const string GUI_NOTE7 = "GUI_Note7"; // 画直线终点
    //UI面板 名字必须跟预制体的名字一样  stash 导致读取eggpanel eggView和 ShopView.ShopView 工具类使用 StringExtesion.GetUIPanelText  方法确定预制体的名字
    public const string UI_ShopView = "ShopView";
    /// <summary>
    /// Values do not always equal the constant name minus its prefix, e.g. UI_WareHouseView is
    /// "Warehouse" and UI_EggView is "BuyEggView", so go by the value.
    /// </summary>
    public const string UI_WareHouseView = "Warehouse";
    public const string UI_EggView = "BuyEggView";
    public const string UI_SawView = "SawPanel";
    public const string UI_EnlargeView = "EnlargePanel";
    public const string UI_MessageView = "MessageView";
    public const string UI_GuardianLogView = "GuardianLogView";
    public const string UI_NOTICEView = "NoticeView";
    public const string UI_SettingsView = "SettingsView";
    public const string UI_ActivityView = "ActivityView";
    public const string UI_AwardView = "AwardView";
    public const string UI_ComposeView = "ComposeView";
    public const string UI_BuyGuardian = "BuyGuardian";
    public const string UI_LoginView = "LoginView";
    public const string UI_ForgetView = "ForgetView";
    public const string UI_RegisiterView = "RegisterView";
    public const string UI_FirstLoginConfigView = "FirstLoginConfig";
    public const string UI_ModifyUserInfoView = "ModifyUserInfo";
    public const string UI_PayPanel = "PayPanel";
    public const string UI_ShopDetailView = "ShopDetailView";
    public const string UI_BindAccountTipView = "BindAccountTipView";
    public const string UI_TreeStatePanel = "TreeStatePanel";
    public const string UI_FriendView = "FriendView";
    public const string UI_FriendItemMenuView = "FriendItemMenuView";
    public const string UI_GiveLandInfoView = "GiveLandInfoView";
    public const string UI_GiveLandInfoDetailView = "GiveLandInfoDetailView";
    public const string UI_OffLine = "OfflineView";
    public const string UI_MainView = "MainView";
    public const string UI_RankView = "RankView";
    public const string UI_FeedPetView = "FeedPetView";
    public const string UI_RankAwardView = "RankAwardView";
    public const string UI_FeedPet_WarehouseView = "FeedPetWarehouseView";
    public const string UI_FeedPetShopView = "FeedPetShopView";
    public const string UI_FeedPetMyPetView = "FeedPetMyPetView";
    public const string UI_SpinsView = "SpinView";
    /// <summary>
    /// The value is used verbatim as spelled; renaming it here alone breaks the match with the
    /// prefab.
    /// </summary>
    public const string UI_FeedFriendListView = "FeetFriendLIstView";
    public const string UI_CertificItemMenuView = "CertificItemMenuView";
    public const string UI_GiveFrendSkinView = "GiveFriendSkinView";
    public const string UI_WishTreeView = "WishTreeView";
    public const string UI_ShopEggView = "ShopEggView";
    public const string UI_GetAtmView = "GetAtmView";
    //背景图片
    public const string worldBg = "worldbg";

    #region Assetbundles

    /// <summary>
    /// Bundle names include the .unity3d extension, and the second one also carries a subfolder
    /// path.
    /// </summary>
    public const string AB_uiPafabs = "uiprefab.unity3d";//uiprefab
    public const string AB_dogPafab = "game/3dmodels/dog.unity3d";//狗
    #endregion


    /// <summary>
    /// SceneName
    /// </summary>
    public enum SceneName
    {
        /// <summary>
        /// Implicit values are Login = 0 and Game = 1, so reordering the members changes their
        /// numbers.
        /// </summary>
        Login,  // 地图登录场景
        Game,   // 避世菩提树模拟器
    }

    //Music 歌曲模板
    public const string TPL_SONG_TPL = "SongTpl";
    // 场景模板
    public const string MD_Dog = "dog";

    public const string OT = "OT";

    //核心资源
    public const string CORE = "Core";
    //模板数据
    public const string TPL_ID = "TPL";
    //GUI TRAIl图片
    public const string TRAIL_NAME = "GUI_Trail";
    //音效
    public const string AUDIO_ID = "AUDIO";
    //模型
    public const string MODEL_ID = "Model";
    //其他
    public const string OTHER_ID = "OTHER";

    public const string MIKUDANCING = "MikuDancing";
}
