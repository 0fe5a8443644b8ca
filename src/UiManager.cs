/*
 * Builds and opens the game's UI panels on demand in response to show messages. OnEnable
 * subscribes one handler per message type through TMessage. Each handler returns at once if its
 * cached view already exists; otherwise it calls LoadPrefab, which instantiates the named prefab
 * from the uiprefab.unity3d bundle and stores the component in a field. LoadPrefab then passes the
 * transform to RestTransform, which parents and resets it and registers it in the ViewManager
 * collection and, for most panels, in List_UiObj. DeleteUIObj destroys everything in List_UiObj,
 * which lets the handlers load fresh copies; Awake preloads the login, main, guardian log, tree
 * state and world background views and starts reading a comma-separated word list into ResMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using CoreFramework;
using CString;
using DG.Tweening;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Used as a singleton through MonoSingleton. The Transform fields below are assigned in the scene,
/// and RestTransform and viewManager expect a ViewManager on this same GameObject.
/// </summary>
public class UiManager : MonoSingleton<UiManager>
{
    /// <summary>
    /// Each view field holds the one live instance of its panel. It is null until the matching
    /// handler calls LoadPrefab, and the handlers test it as their guard, so at most one copy of
    /// each panel is open at a time.
    /// </summary>
    private ShopView _shopView;
    private WarehouseView _warehouseView;
    private BuyEggView _buyEggView;
    private SawPanel _sawPanel;
    private EnlargePanel _enlargePanel;
    private MessageView _messageView;
    private GuardianLogView _guardianLogView;
    private BuyGuardianView _buyGuardianView;
    private NoticeView _noticeVeiw;
    private SettingsView _settingsView;
    private ActivityView _activityView;
    private AwardView _awardView;
    private ComposePetView _composePetView;
    private LoginView _loginView;
    private ForgetView _forgetView;
    private RegisiterView _registerView;
    private FirstLoginConfigView _firstLoginConfigView;
    private ModifyUserInfoView _modifyUserInfoView;
    private PayPanel _payPanel;
    private ShopDetailView _shopDetailView;
    private BindAccountView _bindAccountView;
    private OfflineView _offlineView;
    private FriendView _friendView;
    private FriendItemMenuView _friendItemMenuView;
    private GiveLandInfoView _giveLandInfoView;
    private GiveLandInfoDetailView _giveLandInfoDetailView;
    private MainView _mainView;
    private RankView _rankView;
    private FeedPetView _feedPetView;
    private FeedPet_shopView _feedPetShopView;
    private FeedPet_WarehouseView _feedPet_WarehouseView;
    private FeedPet_myPetView _feedPet_myPetView;
    /// <summary>
    /// Backing list for List_UiObj, holding the panels DeleteUIObj will destroy. Views loaded with
    /// isaddList false (login, main, guardian log, tree state, spin) never enter it.
    /// </summary>
    private List<GameObject> list_UiObj;
    private RankAwardView _rankAwardView;
    private TreeStatePanel _treeStatePanel;
    private SpinView _spinView;
    private WorldBgView _worldBgView;
    private FeetFriendListView _feetFriendListView;
    private CertificItemMenuView _certificItemMenuView;
    private GiveFriendSkinView _giveFriendSkinView;
    private WishTreeView _wishTreeView;
    private ShopEggView _shopEggView;
    private GetAtmView _getAtmView;
    /// <summary>
    /// Parent containers assigned in the scene. RestTransform zeroes sizeDelta only for children of
    /// GlobalView, basicView and Canvas_overlay, so children of specific keep the prefab's size
    /// unless the caller clears it; worldObjs takes the non-UI world background.
    /// </summary>
    public Transform specific;
    public Transform GlobalView;
    public Transform basicView;
    public Transform Canvas_overlay;
    public Transform worldObjs;
    public Transform worldBtnObj;


    /// <summary>
    /// Filled by the viewManager property on first use.
    /// </summary>
    private ViewManager _viewManager;


    /// <summary>
    /// Runs before OnEnable registers the listeners, so these views are loaded by direct calls with
    /// null messages. LoginView passes that null on to Show, while GuardianLogView only
    /// instantiates its view and skips Show. The tree state panel is then wired to LandManager and
    /// the world background to CameraManager.
    /// </summary>
    private void Awake()
    {
        LoginView(null);
        LoadMainView(null);
        GuardianLogView(null);
        LoadTreeStateView();
        worldBgShow();
        StartCoroutine(LoadWWW());

    }

    /// <summary>
    /// Reads the word list through a file URL with WWW and, once the request finishes, splits its
    /// text on commas into ResMgr.Instance.SentiWords; text "a,b,c" becomes three entries. The
    /// coroutine yields before filling the array, so the list is not ready in the frame in which
    /// Awake runs.
    /// </summary>
    IEnumerator LoadWWW()
    {
        string filePath = String.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            filePath = "file:///" + Util.DataPath + "GameData/SensitiveWords1.txt";
        }
        else
        {
            filePath = "file:///" + Util.DataPath + "GameData/SensitiveWords1.txt";
        }
        Debuger.LogFormat("Sensi file path : {0} exist:{1}", filePath, System.IO.File.Exists(filePath));

        WWW www = new WWW(filePath);
        // Yielding the WWW object suspends the coroutine until the read completes.
        yield return www;
        if (!www.Equals(string.Empty) && !www.Equals(null))
        {
            Debuger.Log(www.text);
            // Replaces the whole SentiWords array. No trimming is done, so any spaces or line
            // breaks around the commas stay inside the entries.
            ResMgr.Instance.SentiWords = www.text.Split(',');
        }
        else
        {
            Debuger.Log("www null");
        }
        // Releases the request once its text has been copied out.
        www.Dispose();

    }

    /// <summary>
    /// Creates the list on first access, so callers never receive null.
    /// </summary>
    public List<GameObject> List_UiObj
    {
        get
        {
            if (list_UiObj == null)
            {
                list_UiObj = new List<GameObject>();
            }

            return list_UiObj;
        }
    }

    /// <summary>
    /// Looked up from AppFacade by name on every access rather than cached.
    /// </summary>
    public ResourceManager resourceManager
    {
        get { return AppFacade.Instance.GetManager<ResourceManager>("ResourceManager"); }
    }

    /// <summary>
    /// Attaches a freshly instantiated panel to Parent and resets its local layout. Assigning
    /// parent keeps the world position, rotation and scale, so these are reset afterwards; without
    /// this step the panel would keep the offset from where Instantiate placed it. The panel's
    /// UIViewController is always added to viewManager._Collection, and isaddList decides whether
    /// DeleteUIObj may later destroy the panel. The object needs a RectTransform, or the
    /// localPosition line throws.
    /// </summary>
    private void RestTransform(Transform obj, Transform Parent, bool isaddList = true)
    {
        obj.parent = Parent;
        obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        // For the full-screen parents, a zero sizeDelta makes the rect exactly its anchor area,
        // which fills the parent when the prefab's anchors stretch.
        if ((Parent == GlobalView) || (Parent == basicView) || (Parent == Canvas_overlay))
        {
            obj.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
        }

        obj.localEulerAngles = Vector3.zero;
        obj.localScale = Vector3.one;
        // Moves the panel to the end of its parent's children, so it renders above panels already
        // opened there.
        obj.SetAsLastSibling();
        if (isaddList)
        {
            List_UiObj.Add(obj.gameObject);
        }

        // Keeps ViewManager's collection in step with the open panels; DeleteUIObj removes the
        // same component again.
        viewManager._Collection.Add(obj.GetComponent<UIViewController>());
    }

    /// <summary>
    /// Tears down every panel tracked in List_UiObj and empties the list. Destroy is deferred until
    /// the end of the frame, so the GetComponent call after it still finds the UIViewController to
    /// remove. Once destruction completes, Unity's overloaded null check makes the cached view
    /// fields compare equal to null, and the next show message loads a new copy. Within the same
    /// frame those fields still look alive, so a show message arriving then is ignored.
    /// </summary>
    public void DeleteUIObj()
    {
        for (int i = 0; i < List_UiObj.Count; i++)
        {
            // Skips entries already destroyed, which Unity reports as null.
            if (List_UiObj[i] != null)
            {
                Destroy(List_UiObj[i]);
                viewManager._Collection.Remove(List_UiObj[i].GetComponent<UIViewController>());
                List_UiObj[i] = null;

            }
        }

        // Clearing after the loop drops the emptied slots, so the list holds only panels opened
        // since the last call.
        List_UiObj.Clear();
    }


    /// <summary>
    /// Finds the ViewManager on this same GameObject the first time and caches it. If none is
    /// attached, RestTransform throws when it reaches _Collection.
    /// </summary>
    public ViewManager viewManager
    {
        get
        {
            if (_viewManager == null)
            {
                _viewManager = transform.GetComponent<ViewManager>();
            }
            return _viewManager;
        }
    }

    /// <summary>
    /// Maps a panel name to its prefab in the uiprefab.unity3d bundle, instantiates it, stores the
    /// component in the matching field and parents it through RestTransform. The name must match a
    /// case label exactly, including case. Any other string falls to default, loads nothing and
    /// leaves every field untouched. For example, LoadPrefab("RankView") loads asset RankView and
    /// sets _rankView. This method always instantiates, so callers check their field first to avoid
    /// duplicates.
    /// </summary>
    private void LoadPrefab(string obj)
    {
        switch (obj)
        {
            case "ShopView":
                _shopView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "ShopView")).GetComponent<ShopView>();
                // Most panels run InitUi before parenting. WishTreeView, FeetFriendLIstView and
                // FriendView call it after RestTransform, once they already sit under GlobalView.
                _shopView.InitUi();
                RestTransform(_shopView.transform, specific);
                break;
            case "ShopEggView":
                _shopEggView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "ShopEggView")).GetComponent<ShopEggView>();
                _shopEggView.InitUi();
                RestTransform(_shopEggView.transform, specific);
                break;
            case "GetAtmView":
                _getAtmView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "GetAtmView")).GetComponent<GetAtmView>();
                // Unlike ShopView, this panel is parented without an InitUi call from here.
                RestTransform(_getAtmView.transform, specific);
                break;
            case "RankView":
                _rankView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d", "RankView"))
                    .GetComponent<RankView>();
                _rankView.InitUi();
                RestTransform(_rankView.transform, specific);
                break;
            case "BuyEggView":
                _buyEggView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "BuyEggView")).GetComponent<BuyEggView>();
                _buyEggView.InitUi();
                RestTransform(_buyEggView.transform, specific);
                break;
            case "Warehouse":
                _warehouseView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "Warehouse")).GetComponent<WarehouseView>();
                _warehouseView.InitUi();
                RestTransform(_warehouseView.transform, specific);
                break;
            case "SawPanel":
                _sawPanel = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "SawPanel")).GetComponent<SawPanel>();
                _sawPanel.InitUi();
                // SawPanel goes under GlobalView, so RestTransform zeroes its sizeDelta.
                RestTransform(_sawPanel.transform, GlobalView);
                break;

            case "RankAwardView":
                _rankAwardView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "RankAwardView")).GetComponent<RankAwardView>();
                _rankAwardView.InitUi();
                RestTransform(_rankAwardView.transform, GlobalView);
                break;


            case "FeedPetView":
                _feedPetView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "FeedPetView")).GetComponent<FeedPetView>();
                _feedPetView.InitUi();
                RestTransform(_feedPetView.transform, specific);
                break;

            case "FeedPetWarehouseView":
                _feedPet_WarehouseView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "FeedPetWarehouseView")).GetComponent<FeedPet_WarehouseView>();
                _feedPet_WarehouseView.InitUi();
                RestTransform(_feedPet_WarehouseView.transform, specific);
                break;

            case "FeedPetShopView":
                _feedPetShopView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "FeedPetShopView")).GetComponent<FeedPet_shopView>();
                _feedPetShopView.InitUi();
                RestTransform(_feedPetShopView.transform, specific);
                break;

            case "FeedPetMyPetView":
                _feedPet_myPetView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "FeedPetMyPetView")).GetComponent<FeedPet_myPetView>();
                _feedPet_myPetView.InitUi();
                RestTransform(_feedPet_myPetView.transform, specific);
                break;


            case "EnlargePanel":
                _enlargePanel = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "EnlargePanel")).GetComponent<EnlargePanel>();
                _enlargePanel.InitUi();
                RestTransform(_enlargePanel.transform, GlobalView);

                break;
            case "MessageView":
                _messageView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "MessageView")).GetComponent<MessageView>();
                _messageView.InitUi();
                RestTransform(_messageView.transform, specific);
                break;
            case "GuardianLogView":
                _guardianLogView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "GuardianLogView")).GetComponent<GuardianLogView>();
                _guardianLogView.InitUi();
                // isaddList false keeps the guardian log out of List_UiObj, so DeleteUIObj leaves
                // alive the instance that Awake preloads.
                RestTransform(_guardianLogView.transform, specific, false);
                break;
            case "NoticeView":
                _noticeVeiw = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "NoticeView")).GetComponent<NoticeView>();
                _noticeVeiw.InitUi();
                RestTransform(_noticeVeiw.transform, specific);
                break;
            case "SettingsView":
                _settingsView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "SettingsView")).GetComponent<SettingsView>();
                RestTransform(_settingsView.transform, GlobalView);
                break;
            case "ComposeView":
                _composePetView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "ComposeView")).GetComponent<ComposePetView>();
                RestTransform(_composePetView.transform, GlobalView);
                break;
            case "BuyGuardian":
                _buyGuardianView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "BuyGuardian")).GetComponent<BuyGuardianView>();
                _buyGuardianView.InitUi();
                RestTransform(_buyGuardianView.transform, specific);
                // specific is not one of the stretch parents in RestTransform, so this panel's
                // sizeDelta is cleared here explicitly; ForgetView and RegisterView do the same.
                _buyGuardianView.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
                break;
            case "ActivityView":
                _activityView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "ActivityView")).GetComponent<ActivityView>();
               _activityView.InitUi();
                RestTransform(_activityView.transform, GlobalView);

                break;
            case "AwardView":
                _awardView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "AwardView")).GetComponent<AwardView>();
               _awardView.InitUi();
                RestTransform(_awardView.transform, GlobalView);
                break;
            case "LoginView":
                _loginView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "LoginView")).GetComponent<LoginView>();
                // The login view sits under basicView and stays out of List_UiObj, so DeleteUIObj
                // does not remove it.
                RestTransform(_loginView.transform, basicView, false);
                break;
            case "ForgetView":
                _forgetView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "ForgetView")).GetComponent<ForgetView>();
                RestTransform(_forgetView.transform, specific);
                _forgetView.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
                break;
            case "RegisterView":
                _registerView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "RegisterView")).GetComponent<RegisiterView>();
                RestTransform(_registerView.transform, specific);
                _registerView.GetComponent<RectTransform>().sizeDelta = Vector3.zero;

                break;
            case "PayPanel":
                _payPanel = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "PayPanel")).GetComponent<PayPanel>();
                RestTransform(_payPanel.transform, GlobalView);
                break;

            case "ShopDetailView":
                _shopDetailView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "ShopDetailView")).GetComponent<ShopDetailView>();
                RestTransform(_shopDetailView.transform, GlobalView);
                break;
            case "FirstLoginConfig":
                _firstLoginConfigView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "FirstLoginConfig")).GetComponent<FirstLoginConfigView>();
                RestTransform(_firstLoginConfigView.transform, GlobalView);
                break;
            case "ModifyUserInfo":
                _modifyUserInfoView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "ModifyUserInfo")).GetComponent<ModifyUserInfoView>();
                RestTransform(_modifyUserInfoView.transform, GlobalView);
                break;
            case "BindAccountTipView":
                _bindAccountView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "BindAccountTipView")).GetComponent<BindAccountView>();
                RestTransform(_bindAccountView.transform, GlobalView);
                break;
            case "OfflineView":
                _offlineView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "OfflineView")).GetComponent<OfflineView>();
                RestTransform(_offlineView.transform, GlobalView);
                break;
            case "FriendItemMenuView":
                _friendItemMenuView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "FriendItemMenuView")).GetComponent<FriendItemMenuView>();
                RestTransform(_friendItemMenuView.transform, GlobalView);
                break;
            case "GiveFriendSkinView":
                _giveFriendSkinView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "GiveFriendSkinView")).GetComponent<GiveFriendSkinView>();
                RestTransform(_giveFriendSkinView.transform, GlobalView);
                break;
            case "WishTreeView":
                _wishTreeView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "WishTreeView")).GetComponent<WishTreeView>();
                RestTransform(_wishTreeView.transform, GlobalView);
                _wishTreeView.InitUi();
                break;
            case "CertificItemMenuView":
                _certificItemMenuView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "CertificItemMenuView")).GetComponent<CertificItemMenuView>();
                RestTransform(_certificItemMenuView.transform, GlobalView);
                break;
            case "GiveLandInfoView":
                _giveLandInfoView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "GiveLandInfoView")).GetComponent<GiveLandInfoView>();
                RestTransform(_giveLandInfoView.transform, GlobalView);
                break;
            case "GiveLandInfoDetailView":
                _giveLandInfoDetailView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "GiveLandInfoDetailView")).GetComponent<GiveLandInfoDetailView>();
                RestTransform(_giveLandInfoDetailView.transform, GlobalView);
                break;
            case "MainView":
                _mainView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d", "MainView"))
                    .GetComponent<MainView>();
                // Same treatment as LoginView: basicView parent and not in List_UiObj.
                RestTransform(_mainView.transform, basicView, false);
                break;

            case "TreeStatePanel":
                _treeStatePanel = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "TreeStatePanel")).GetComponent<TreeStatePanel>();
                // Kept out of List_UiObj, so the TreeStateController that LoadTreeStateView hands
                // to LandManager survives DeleteUIObj.
                RestTransform(_treeStatePanel.transform, GlobalView,false);
                break;

            case "FeetFriendLIstView":
                _feetFriendListView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "FeetFriendLIstView")).GetComponent<FeetFriendListView>();
                RestTransform(_feetFriendListView.transform, GlobalView);
                _feetFriendListView.InitUi();
                break;
            case "SpinView":
                _spinView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d", "SpinView"))
                    .GetComponent<SpinView>();
                // The spin view goes under Canvas_overlay, which gets a zero sizeDelta, and it is
                // not added to List_UiObj.
                RestTransform(_spinView.transform, Canvas_overlay, false);
                break;
            case "worldbg":
                _worldBgView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d", "worldbg"))
                    .GetComponent<WorldBgView>();
                // The world background skips RestTransform. It is not a UI rect and is added to
                // neither List_UiObj nor the ViewManager collection. It keeps the world position
                // Instantiate gave it, because the parent setter preserves the world transform.
                _worldBgView.transform.parent = worldObjs;
                break;
            case "FriendView":
                _friendView = Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d",
                    "FriendView")).GetComponent<FriendView>();
                RestTransform(_friendView.transform, GlobalView);
                _friendView.InitUi();
                break;

            default:
                break;
        }
    }

    //商品界面
    private void ShopViewShow(ShowShopViewMsg msg)
    {
        // All the show handlers below follow this pattern. A message arriving while the panel's
        // field is non-null is dropped without updating the open panel; otherwise the prefab is
        // loaded and the message is passed to Show.
        if (_shopView != null) return;
        LoadPrefab("ShopView");
        _shopView.Show(msg);
    }

    private void RankViewShow(ShowRankViewMsg msg)
    {
        if (_rankView != null) return;
        LoadPrefab("RankView");
        _rankView.Show(msg);
    }

    //仓库界面
    private void WareHouseShow(ShowWarehouseViewMsg msg)
    {
        if (_warehouseView != null)
            return;
        LoadPrefab("Warehouse");
        _warehouseView.Show(msg);
    }

    //购买界面
    private void BuyeggView(ShowBuyEggViewMsg msg)
    {
        if (_buyEggView != null) return;
        LoadPrefab("BuyEggView");

        _buyEggView.Show(msg);
    }

    //小锯子界面
    private void SawView(ShowSawViewMsg msg)
    {
        if (_sawPanel != null) return;
        LoadPrefab("SawPanel");
        _sawPanel.Show(msg);
    }

    //小扩音界面
    private void EnlargeView(ShowEnlargeViewMsg msg)
    {
        if (_enlargePanel != null) return;
        LoadPrefab("EnlargePanel");
        _enlargePanel.Show(msg);
    }

    //消息界面
    private void MessageView(ShowMessageViewMsg msg)
    {
        // Logs before the guard, so a message ignored because the view is already open is still
        // logged.
        Debuger.Log("加载消息界面");
        if (_messageView != null)
            return;
        LoadPrefab("MessageView");
        _messageView.Show(msg);
    }

    //守护日志界面
    private void GuardianLogView(ShowGuardianLogMsg msg)
    {
        // Awake preloads this view, so later messages return here while that instance lives.
        if (_guardianLogView != null) return;
        LoadPrefab("GuardianLogView");
        // A null message loads the view without showing it.
        if (msg != null)
        {
            _guardianLogView.Show(msg);
        }
    }

    //公告界面
    private void ShowNoticeView(ShowNoticeViewMsg msg)
    {
        if (_noticeVeiw != null) return;
        LoadPrefab("NoticeView");
        _noticeVeiw.Show(msg);
    }

    //设置界面
    private void SettingView(ShowSettingsViewMsg msg)
    {
        if (_settingsView != null) return;
        LoadPrefab("SettingsView");
        _settingsView.Show(msg);
    }

    //合成界面
    private void ComposePetView(ShowComposePetViewMsg msg)
    {
        if (_composePetView != null) return;
        LoadPrefab("ComposeView");
        _composePetView.Show(msg);
    }

    //购买看门狗界面
    private void BuyGuardView(ShowBuyGuardianViewMsg msg)
    {
        if (_buyGuardianView != null) return;
        LoadPrefab("BuyGuardian");
        _buyGuardianView.Show(msg);
    }

    //活动界面
    private void ActivityView(ShowActivityViewMsg msg)
    {
        if (_activityView != null) return;
        LoadPrefab("ActivityView");
        _activityView.Show(msg);
    }

    //奖励界面
    private void AwartView(ShowAwardViewMsg msg)
    {
        if (_awardView != null) return;
        LoadPrefab("AwardView");
        _awardView.Show(msg);
    }

    //登录界面
    private void LoginView(ShowLoginMsg msg)
    {
        // Awake calls this with a null message, and that null is passed straight to Show.
        if (_loginView != null) return;
        LoadPrefab("LoginView");
        _loginView.Show(msg);
    }

    //忘记密码界面
    private void ForgetPossView(ShowForgetViewMsg msg)
    {
        if (_forgetView != null) return;
        LoadPrefab("ForgetView");
        _forgetView.Show(msg);
    }

    //注册界面
    private void ResiterView(ShowRegisiterViewMsg msg)
    {
        if (_registerView != null) return;
        LoadPrefab("RegisterView");
        _registerView.Show(msg);
    }

    //支付界面
    private void PayView(ShowPayPanelMsg msg)
    {
        if (_payPanel != null) return;
        LoadPrefab("PayPanel");
        _payPanel.Show(msg);
    }

    //商品详情界面
    private void ShopDetaiView(ShowBuySeedTankViewMsg msg)
    {
        if (_shopDetailView != null) return;
        LoadPrefab("ShopDetailView");
        // This panel is opened through UpdateShow rather than Show.
        _shopDetailView.UpdateShow(msg);
    }

    //第一次登录配置界面
    private void FirstLoginView(ShowFirstLoginConfigViewMsg msg)
    {
        if (_firstLoginConfigView != null)
            return;
        LoadPrefab("FirstLoginConfig");
        _firstLoginConfigView.Show(msg);
    }

    //用户信息界面
    private void MofigView(ShowModifyUserInfoViewMsg msg)
    {
        if (_modifyUserInfoView != null) return;
        LoadPrefab("ModifyUserInfo");
        _modifyUserInfoView.Show(msg);
    }

    //绑定账号界面
    private void BindAccountView(ShowBindAccountViewMsg msg)
    {
        if (_bindAccountView != null) return;
        LoadPrefab("BindAccountTipView");
        _bindAccountView.Show(msg);
    }

    //离线经验界面
    private void OffLineView(ShowOfflineMsg msg)
    {
        if (_offlineView != null) return;
        LoadPrefab("OfflineView");
        _offlineView.Show(msg);
    }

    //好友界面
    private void FriendView(ShowFriendViewMsg msg)
    {
        if (_friendView != null) return;
        LoadPrefab("FriendView");
        _friendView.Show(msg);
    }

    private void FriendItemMenuView(ShowFriendItemMenuMsg msg)
    {
        if (_friendItemMenuView != null) return;
        LoadPrefab("FriendItemMenuView");
        _friendItemMenuView.Show(msg);
    }

    private void GiveFriendSkinView(ShowGiveFriendSkinMsg msg)
    {
        if (_giveFriendSkinView != null) return;
        LoadPrefab("GiveFriendSkinView");
        _giveFriendSkinView.Show(msg);
    }
    private void ShowCertificItemMenuView(ShowItemMenuMsg msg)
    {
        if (_certificItemMenuView != null) return;
        LoadPrefab("CertificItemMenuView");
        _certificItemMenuView.Show(msg);
    }

    private void GiveLandView(ShowGiveLandInfoViewMsg msg)
    {
        // Logs before the guard, as MessageView does.
        Debuger.Log("Uimanager赠送土地");
        if (_giveLandInfoView != null) return;
        LoadPrefab("GiveLandInfoView");
        _giveLandInfoView.Show(msg);
    }

    private void GiveLandDielView(ShowGiveLandInfoDetailViewMsg msg)
    {
        if (_giveLandInfoDetailView != null) return;
        LoadPrefab("GiveLandInfoDetailView");
        _giveLandInfoDetailView.Show(msg);
    }

    /// <summary>
    /// Ignores msg, loads the main view once and registers it as ViewManager.mainView. It looks the
    /// component up directly instead of through the cached viewManager property.
    /// </summary>
    private void LoadMainView(ShowMainViewMsg msg)
    {
        if (_mainView != null) return;
        LoadPrefab("MainView");
        transform.GetComponent<ViewManager>().mainView = _mainView;
    }

    //喂食主界面
    private void FeedPetView(ShowFeedPetViewMsg msg)
    {
        if (_feedPetView != null) return;
        LoadPrefab("FeedPetView");
        _feedPetView.Show(msg);
    }

    //喂食商店界面
    private void FeedPetShopView(ShowFeedPetShopViewMsg msg)
    {
        if (_feedPetShopView != null) return;
        LoadPrefab("FeedPetShopView");
        _feedPetShopView.Show(msg);
    }

    //宠物仓库界面
    private void FeedPetWarehouseView(ShowFeedPetWarehouseViewMsg msg)
    {
        if (_feedPet_WarehouseView != null) return;
        LoadPrefab("FeedPetWarehouseView");
        _feedPet_WarehouseView.Show(msg);
    }

    //宠物界面
    private void FeedPetMyPetView(ShowFeedMyPetViewMsg msg)
    {
        if (_feedPet_myPetView != null) return;
        LoadPrefab("FeedPetMyPetView");
        _feedPet_myPetView.Show(msg);
    }

    //周排行榜
    private void RankAwardView(ShowRankAwardViewMsg msg)
    {
        if (_rankAwardView != null)
            return;
        LoadPrefab("RankAwardView");
        _rankAwardView.Show(msg);
    }

    /// <summary>
    /// Loads the tree state panel and passes its TreeStateController to LandManager. The prefab
    /// must carry that component, or treeStateCtl is set to null.
    /// </summary>
    private void LoadTreeStateView()
    {
        if (_treeStatePanel != null)return;
        LoadPrefab("TreeStatePanel");
        LandManager.Instance.treeStateCtl = _treeStatePanel.GetComponent<TreeStateController>();
    }

    private void spinsViewShow(ShowComunicationSpinMsg msg)
    {
        if (_spinView != null) return;
        LoadPrefab("SpinView");
        // The spin view receives the message through OnShowComunicationSpinMsg instead of Show.
        _spinView.OnShowComunicationSpinMsg(msg);
    }

    //小动物好友界面
    private void ShowFeetFriendListView(ShowFeedPetFriendListViewMsg msg)
    {
        if (_feetFriendListView != null)
            return;
        LoadPrefab("FeetFriendLIstView");
        _feetFriendListView.Show(msg);
    }

    /// <summary>
    /// Loads the world background once and gives its spriteRenderer the sprite that ResMgr returns
    /// for the key passed here. It then hands the same object's SpriteRenderer to
    /// CameraManager.bounderRend.
    /// </summary>
    private void worldBgShow()
    {
        if (_worldBgView != null) return;
        LoadPrefab("worldbg");
        _worldBgView.spriteRenderer.sprite = MonoSingleton<ResMgr>.Instance.GetBGSprite("nongchang");
        CameraManager.Instance.bounderRend = _worldBgView.GetComponent<SpriteRenderer>();
    }

    //许愿树界面
    private void ShowWishTreeView(ShowWishTreeViewMsg msg)
    {
        if (_wishTreeView != null) return;
        LoadPrefab("WishTreeView");
        _wishTreeView.Show(msg);
    }

    //神秘商店界面
    private void ShowShopEggView(ShowShopEggViewMsg msg)
    {
        if (_shopEggView != null) return;
        LoadPrefab("ShopEggView");
        _shopEggView.Show(msg);
    }

    //虚拟机获得物品展示界面
    private void ShowGetAtmView(ShowGetAtmViewMsg msg)
    {
        if (_getAtmView != null) return;
        LoadPrefab("GetAtmView");
        _getAtmView.Show(msg);
    }

    /// <summary>
    /// Subscribes one handler per show message type, with each type appearing once. Awake has
    /// already run by now, so messages for the login, main and guardian log views return at their
    /// guards while those instances live.
    /// </summary>
    void OnEnable()
    {
        TMessage.AddListener<ShowShopViewMsg>(ShopViewShow);
        TMessage.AddListener<ShowRankViewMsg>(RankViewShow);
        TMessage.AddListener<ShowWarehouseViewMsg>(WareHouseShow);
        TMessage.AddListener<ShowBuyEggViewMsg>(BuyeggView);
        TMessage.AddListener<ShowSawViewMsg>(SawView);
        TMessage.AddListener<ShowEnlargeViewMsg>(EnlargeView);
        TMessage.AddListener<ShowMessageViewMsg>(MessageView);
        TMessage.AddListener<ShowGuardianLogMsg>(GuardianLogView);
        TMessage.AddListener<ShowNoticeViewMsg>(ShowNoticeView);
        TMessage.AddListener<ShowSettingsViewMsg>(SettingView);
        TMessage.AddListener<ShowComposePetViewMsg>(ComposePetView);
        TMessage.AddListener<ShowBuyGuardianViewMsg>(BuyGuardView);
        TMessage.AddListener<ShowActivityViewMsg>(ActivityView);
        TMessage.AddListener<ShowAwardViewMsg>(AwartView);
        TMessage.AddListener<ShowLoginMsg>(LoginView);
        TMessage.AddListener<ShowForgetViewMsg>(ForgetPossView);
        TMessage.AddListener<ShowRegisiterViewMsg>(ResiterView);
        TMessage.AddListener<ShowPayPanelMsg>(PayView);
        TMessage.AddListener<ShowBuySeedTankViewMsg>(ShopDetaiView);
        TMessage.AddListener<ShowFirstLoginConfigViewMsg>(FirstLoginView);
        TMessage.AddListener<ShowModifyUserInfoViewMsg>(MofigView);
        TMessage.AddListener<ShowBindAccountViewMsg>(BindAccountView);
        TMessage.AddListener<ShowOfflineMsg>(OffLineView);
        TMessage.AddListener<ShowFriendViewMsg>(FriendView);
        TMessage.AddListener<ShowFriendItemMenuMsg>(FriendItemMenuView);
        TMessage.AddListener<ShowGiveLandInfoViewMsg>(GiveLandView);
        TMessage.AddListener<ShowGiveLandInfoDetailViewMsg>(GiveLandDielView);
        TMessage.AddListener<ShowMainViewMsg>(LoadMainView);
        TMessage.AddListener<ShowFeedPetViewMsg>(FeedPetView);
        TMessage.AddListener<ShowFeedPetShopViewMsg>(FeedPetShopView);
        TMessage.AddListener<ShowFeedPetWarehouseViewMsg>(FeedPetWarehouseView);
        TMessage.AddListener<ShowRankAwardViewMsg>(RankAwardView);
        TMessage.AddListener<ShowComunicationSpinMsg>(spinsViewShow);
        TMessage.AddListener<ShowFeedMyPetViewMsg>(FeedPetMyPetView);
        TMessage.AddListener<ShowFeedPetFriendListViewMsg>(ShowFeetFriendListView);
        TMessage.AddListener<ShowItemMenuMsg>(ShowCertificItemMenuView);
        TMessage.AddListener<ShowGiveFriendSkinMsg>(GiveFriendSkinView);
        TMessage.AddListener<ShowWishTreeViewMsg>(ShowWishTreeView);
        TMessage.AddListener<ShowGetAtmViewMsg>(ShowGetAtmView);
        TMessage.AddListener<ShowShopEggViewMsg>(ShowShopEggView);
    }

    /// <summary>
    /// Removes every handler OnEnable added, so a disabled manager stops reacting to show messages
    /// and enabling it again does not register them twice. Removal matches by delegate equality,
    /// meaning the same method on this same instance.
    /// </summary>
    void OnDisable()
    {
        TMessage.RemoveListener<ShowShopViewMsg>(ShopViewShow);
        TMessage.RemoveListener<ShowRankViewMsg>(RankViewShow);
        TMessage.RemoveListener<ShowWarehouseViewMsg>(WareHouseShow);
        TMessage.RemoveListener<ShowBuyEggViewMsg>(BuyeggView);
        TMessage.RemoveListener<ShowSawViewMsg>(SawView);
        TMessage.RemoveListener<ShowEnlargeViewMsg>(EnlargeView);
        TMessage.RemoveListener<ShowMessageViewMsg>(MessageView);
        TMessage.RemoveListener<ShowGuardianLogMsg>(GuardianLogView);
        TMessage.RemoveListener<ShowNoticeViewMsg>(ShowNoticeView);
        TMessage.RemoveListener<ShowSettingsViewMsg>(SettingView);
        TMessage.RemoveListener<ShowComposePetViewMsg>(ComposePetView);
        TMessage.RemoveListener<ShowBuyGuardianViewMsg>(BuyGuardView);
        TMessage.RemoveListener<ShowActivityViewMsg>(ActivityView);
        TMessage.RemoveListener<ShowAwardViewMsg>(AwartView);
        TMessage.RemoveListener<ShowLoginMsg>(LoginView);
        TMessage.RemoveListener<ShowForgetViewMsg>(ForgetPossView);
        TMessage.RemoveListener<ShowRegisiterViewMsg>(ResiterView);
        TMessage.RemoveListener<ShowPayPanelMsg>(PayView);
        TMessage.RemoveListener<ShowBuySeedTankViewMsg>(ShopDetaiView);
        TMessage.RemoveListener<ShowFirstLoginConfigViewMsg>(FirstLoginView);
        TMessage.RemoveListener<ShowModifyUserInfoViewMsg>(MofigView);
        TMessage.RemoveListener<ShowBindAccountViewMsg>(BindAccountView);
        TMessage.RemoveListener<ShowOfflineMsg>(OffLineView);
        TMessage.RemoveListener<ShowFriendViewMsg>(FriendView);
        TMessage.RemoveListener<ShowFriendItemMenuMsg>(FriendItemMenuView);
        TMessage.RemoveListener<ShowGiveLandInfoViewMsg>(GiveLandView);
        TMessage.RemoveListener<ShowGiveLandInfoDetailViewMsg>(GiveLandDielView);
        TMessage.RemoveListener<ShowMainViewMsg>(LoadMainView);
        TMessage.RemoveListener<ShowFeedPetViewMsg>(FeedPetView);
        TMessage.RemoveListener<ShowFeedPetShopViewMsg>(FeedPetShopView);
        TMessage.RemoveListener<ShowFeedPetWarehouseViewMsg>(FeedPetWarehouseView);
        TMessage.RemoveListener<ShowRankAwardViewMsg>(RankAwardView);
        TMessage.RemoveListener<ShowComunicationSpinMsg>(spinsViewShow);
        TMessage.RemoveListener<ShowFeedMyPetViewMsg>(FeedPetMyPetView);
        TMessage.RemoveListener<ShowFeedPetFriendListViewMsg>(ShowFeetFriendListView);
        TMessage.RemoveListener<ShowItemMenuMsg>(ShowCertificItemMenuView);
        TMessage.RemoveListener<ShowGiveFriendSkinMsg>(GiveFriendSkinView);
        TMessage.RemoveListener<ShowWishTreeViewMsg>(ShowWishTreeView);
        TMessage.RemoveListener<ShowGetAtmViewMsg>(ShowGetAtmView);
        TMessage.RemoveListener<ShowShopEggViewMsg>(ShowShopEggView);
    }
}
