/*
 * Renders one farm plot from a LandModel and turns taps on it into game messages or server
 * requests. UpdateView is the entry point. It caches the model, then sets the enlarge,
 * use-enlarge-card, steal and selection markers, the soil sprite, the tree and the pulsing effect.
 * These come from the model's flags and from whether the farm shown is the player's own. A tap on
 * the plot either goes down the enlarge path or is broadcast as LandClickMsg, while a tap on the
 * use-card button calls the server directly. Click handlers and message listeners are attached in
 * OnEnable and detached in OnDisable, and they read the landModel set by UpdateView.
 */
using CoreFramework;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LandView : UIViewController {
    [System.NonSerialized]
    public LandModel landModel;

    public SpriteClickListener bgSpriteClick;
    public SpriteClickListener enlargeSpriteClick;
    public SpriteClickListener useUpSpriteClick;

    public SpriteRenderer mLandBg;
    public SpriteRenderer mTree;
    public GameObject mEnlargeSign;
    public GameObject mSelectSign;
    public GameObject mCanStoleHandSign;

    private SortingLayerManager _sortingLayerManager;
    /// <summary>
    /// Fetches the SortingLayerManager on this GameObject on first use and reuses it afterwards, so
    /// Start works without any prior assignment.
    /// </summary>
    private SortingLayerManager sortingLayerManager {
        get {
            if(_sortingLayerManager == null) {
                _sortingLayerManager = GetComponent<SortingLayerManager>();
            }
            return _sortingLayerManager;
        }
    }

    private YoyoAnimView _yoyoAnimation;
    /// <summary>
    /// Looks up the YoyoAnimView anywhere under this plot on first use and caches it; every start
    /// and stop of the enlarge effect goes through here.
    /// </summary>
    private YoyoAnimView yoyoAnimation {
        get {
            if(_yoyoAnimation == null) {
                _yoyoAnimation = GetComponentInChildren<YoyoAnimView>();
            }
            return _yoyoAnimation;
        }
    }

    /// <summary>
    /// Registers the overlay children with the sorting manager: the select sign, tree, enlarge
    /// sign, steal hand and use-card button.
    /// </summary>
    protected override void Start() {
        sortingLayerManager.AddElement(mSelectSign.gameObject);
        sortingLayerManager.AddElement(mTree.gameObject);
        sortingLayerManager.AddElement(mEnlargeSign);
        sortingLayerManager.AddElement(mCanStoleHandSign);
        sortingLayerManager.AddElement(useUpSpriteClick.gameObject);
    }

    public override void UpdateView(Model model , NotifyViewType type) {
        landModel = (LandModel) model;

        // Markers differ between the player's own farm and a visited one: enlarging is shown only
        // on the own farm and stealing only on a visited one.
        var isSelf = GameService.state.farmState == FarmState.self;
        // The enlarge sign needs this plot to be the next one to enlarge and State to be false;
        // when State is true the use-card button below shows instead, so UpdateView never shows
        // both.
        mEnlargeSign.SetActive(isSelf && landModel.landIndex == LandManager.Instance.currentToBeEnlargeIndex && !landModel.State);//扩建按钮
        useUpSpriteClick.gameObject.SetActive(isSelf && landModel.State);//使用扩建符按钮
        mCanStoleHandSign.SetActive(!isSelf && landModel.canStole && landModel.itemID != 1001);//偷取
        mSelectSign.SetActive(landModel.isSelected);//土地选中效果

        //土地
        string spriteName = string.Empty;
        // Maps the land type to a soil sprite; a type outside these five cases leaves spriteName
        // as string.Empty when SetSprite is called.
        switch((LandClassify) landModel.landType) {
            case LandClassify.green:
                spriteName = "icon_field_green";
                break;
            case LandClassify.yellow:
                spriteName = "icon_field_yellow";
                break;
            case LandClassify.red:
                spriteName = "icon_field_red";
                break;
            case LandClassify.silver:
                spriteName = "icon_field_silk";
                break;
            case LandClassify.golden:
                spriteName = "icon_field_gold";
                break;
        }

        SetSprite(mLandBg , spriteName);

        //树木
        if(!landModel.isEmpty&&!landModel.notBought) {
			spriteName = landModel.treeIcon;
            SetSprite(mTree , spriteName);
            mTree.gameObject.SetActive(true);
        }
        else {
            mTree.gameObject.SetActive(false);
        }

        //是否扩建
        if(landModel.waitingToBuy) {
            ShowTobeEnlarge();
        }
        else {
            CancelTobeEnlarge();
        }
    }
    /// <summary>
    /// Copies the soil renderer's sorting order into the model once; 0 counts as unset, so later
    /// calls keep the first captured value unless that value was itself 0.
    /// </summary>
    public void InitLandOrder() {
        if(landModel.order == 0) {
            landModel.order = mLandBg.sortingOrder;
        }
    }
    private void ShowSelectLand() {
        var order = 0;
        if(landModel.landIndex < 35) {
            order = LandModel.All.Find(x => landModel.landIndex + 1 == x.landIndex).order;
        }
        else {
            order = 300;
        }
        mSelectSign.GetComponent<SpriteRenderer>().sortingOrder = order;
        mTree.sortingOrder = order + 1;
        mEnlargeSign.GetComponent<SpriteRenderer>().sortingOrder = order + 2;
        mCanStoleHandSign.GetComponent<SpriteRenderer>().sortingOrder = order + 3;
        useUpSpriteClick.GetComponent<SpriteRenderer>().sortingOrder = order + 4;
    }
    private void HideSelectLand() {
        mSelectSign.GetComponent<SpriteRenderer>().sortingOrder = landModel.order + 1;
        mTree.sortingOrder = landModel.order + 2;
        mEnlargeSign.GetComponent<SpriteRenderer>().sortingOrder = landModel.order + 3;
        mCanStoleHandSign.GetComponent<SpriteRenderer>().sortingOrder = landModel.order + 4;
        useUpSpriteClick.GetComponent<SpriteRenderer>().sortingOrder = landModel.order + 5;
    }
    private void ShowTobeEnlarge() {
        yoyoAnimation.StartEffe();
    }
    private void CancelTobeEnlarge() {
        yoyoAnimation.StopEffect();
        mLandBg.color = new Color(1f , 1f , 1f , 1f);
    }
    /// <summary>
    /// On the own farm, tapping the plot that is next to enlarge acts like tapping the enlarge
    /// sign; any other tap is broadcast as LandClickMsg carrying this plot's model.
    /// </summary>
    private void OnLandClick(PointerEventData data) {
        if(landModel.landIndex == LandManager.Instance.currentToBeEnlargeIndex && GameService.state.farmState == FarmState.self) {
            OnEnlargeClick(data);
        }
        else {
            TMessage.Notify(new LandClickMsg() { _landModel = landModel } , true);
        }
    }
    private void OnEnlargeClick(PointerEventData data) {
        Debuger.LogFormat("OnEnlargeClick index:{0}" , landModel.landIndex);
        // The friend list is told to hide before the enlarge request is broadcast with this plot's
        // index.
        TMessage.Notify<HideFriendListViewMsg>(null , true);
        TMessage.Notify(new EnlargeLandClickMsg() { iValue = landModel.landIndex } , true);
    }
    private void OnUseUpClick(PointerEventData data) {
        // Hides the use-card button at once and redraws the enlarge sign without the State check,
        // so the plot changes before any server reply; the next UpdateView recomputes both.
        useUpSpriteClick.gameObject.SetActive(false);
        var isSelf = GameService.state.farmState == FarmState.self;
        mEnlargeSign.SetActive(isSelf && landModel.landIndex == LandManager.Instance.currentToBeEnlargeIndex);
        //扩建土地
        var LandUUID = landModel.landIndex + 1;
        KBEngine.Account.baseCall.Land.reqChangeLandInfo((uint) LandUUID , "State");
    }
    private static bool CheckTimeout(int simServerTimeStamp , int target) {
        return simServerTimeStamp > target + 0.2f && Mathf.Abs(simServerTimeStamp - target) < 2;
    }

    #region msgs
    private void OnStoleTreeRespMsg(StoleTreeRespMsg msg) {
        mCanStoleHandSign.SetActive(false);
    }
    /// <summary>
    /// Going offline stops running coroutines and the enlarge pulse.
    /// </summary>
    private void OnOfflineViewMsg(ShowOfflineMsg msg) {
        StopAllCoroutines();
        yoyoAnimation.StopEffect();
    }
    #endregion

    protected override void OnEnable() {
        bgSpriteClick.OnSpriteClick += OnLandClick;
        enlargeSpriteClick.OnSpriteClick += OnEnlargeClick;
        useUpSpriteClick.OnSpriteClick += OnUseUpClick;

        this.AddListener<StoleTreeRespMsg>(OnStoleTreeRespMsg);
        // This listener is an anonymous lambda, so OnDisable cannot remove it by reference and
        // clears all ShowLandsMsg listeners instead.
        this.AddListener<ShowLandsMsg>(msg => {
            StopAllCoroutines();
        });
        this.AddListener<ShowOfflineMsg>(OnOfflineViewMsg);
    }

    /// <summary>
    /// Mirrors OnEnable so a disabled plot receives neither clicks nor messages.
    /// </summary>
    protected override void OnDisable() {
        bgSpriteClick.OnSpriteClick -= OnLandClick;
        enlargeSpriteClick.OnSpriteClick -= OnEnlargeClick;
        useUpSpriteClick.OnSpriteClick -= OnUseUpClick;
        this.RemoveListener<StoleTreeRespMsg>(OnStoleTreeRespMsg);
        this.RemoveListener<ShowOfflineMsg>(OnOfflineViewMsg);
        this.RemoveAllListeners<ShowLandsMsg>();
    }
}
