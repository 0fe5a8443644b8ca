/*
 * Lays out land plots on a four-column grid and turns player input on them into panel changes and
 * server requests. While enabled, it listens on TMessage for land creation, deletion, clicks and
 * drags. Created plots come from a LandController pool and are registered with the
 * SortingLayerManager. Every handler reads and writes the shared LandModel.All list, and
 * HideSelectLand clears every isSelected flag before a handler marks a new one. Update watches for
 * a press that misses certain UI elements and then closes open panels and clears the selection.
 * The pool is created in OnEnable if absent, so CreateLand depends on the component having been
 * enabled first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoreFramework;
using System;
using System.Linq;
using UnityEngine.Events;
using System.Timers;
using LuaFramework;

public class LandManager : MonoSingleton<LandManager>
{
    /// <summary>
    /// Local position of the first-row plot for each of the four columns, indexed by landIndex % 4.
    /// </summary>
    private List<Vector3> originalPos = new List<Vector3>() { new Vector3(2.730f, 1.270f), new Vector3(2.000f, 0.930f), new Vector3(1.300f, 0.580f), new Vector3(0.570f, 0.230f) };

    /// <summary>
    /// Offset added once per row, so row r sits at originalPos[col] + r * landIterator; landIndex 6
    /// gives col 2, row 1, so (1.30, 0.58) + (0.72, -0.365) = (2.02, 0.215).
    /// </summary>
    private Vector3 landIterator = new Vector3(0.72f, -0.365f);

    /// <summary>
    /// Some handlers look models up by landIndex, while others index this list directly with a
    /// landIndex, which picks the matching model only while list position equals landIndex.
    /// </summary>
    private List<LandModel> landModels
    {
        get { return LandModel.All; }
    }

    /// <summary>
    /// Gives the landIndex of the first model in list order that is still unbought, or -1 once
    /// every land is bought.
    /// </summary>
    public int currentToBeEnlargeIndex
    {
        get
        {
            var t = landModels.Find(info => info.notBought);
            if (t != null)
            {
                return t.landIndex;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Set by the begin-drag message and overwritten by the end-drag message's landType; the buy
    /// confirmation reads this field when the player presses OK, not when the prompt opens.
    /// </summary>
    private int enlargeLandTypeId;

    public GameObject landPrefab;

    public EnlargePanel enlargePanel;

    public SawPanel sawPanel;

    public TreeStateController treeStateCtl;

    public List<LandItemView> enlargeOptionList;

    /// <summary>
    /// Only closes the enlarge panel.
    /// </summary>
    private void ShowLands(ShowLandsMsg msg)
    {
        Debuger.Log("Showland:");
        HideEnlargePanel();
    }

    private SortingLayerManager _sortingLayerManager;

    /// <summary>
    /// CreateLand takes controllers from this pool and DeleteLand hands them back for reuse.
    /// </summary>
    public Utils.ObjPool<LandController> objPools;

    /// <summary>
    /// Looks up the SortingLayerManager on this GameObject on first use and caches it.
    /// </summary>
    private SortingLayerManager  sortingLayerManager
    {
        get
        {
            if(_sortingLayerManager == null)
            {
                _sortingLayerManager = GetComponent <SortingLayerManager>();
            }
            return _sortingLayerManager;
        }
    }

    /// <summary>
    /// Waiting one frame lets controllers created this frame settle before the "land" layer orders
    /// are recomputed; each registered element must carry a LandView, since its InitLandOrder is
    /// then called.
    /// </summary>
    public IEnumerator DelayUpdateSortingOrder()
    {
        yield return 0;
        sortingLayerManager.UpdateOrders("land", 0);
        sortingLayerManager.elements.ForEach(obj =>
        {
            obj.GetComponent<LandView>().InitLandOrder();

        });
    }

    public void SortLayerClear()
    {
        sortingLayerManager.Clear();
    }

    /// <summary>
    /// Derives the grid slot from landIndex, places a pooled controller, and records its world
    /// position in transPos for GetCanvasPosByLandIndex. transPos is read only after localPosition
    /// is set, so it holds the new slot rather than wherever the pooled object last was.
    /// </summary>
    private void CreateLand(CreateLandModelMsg msg)
    {
        LandModel model = msg.model;
        int landIndex = model.landIndex;
        model.col = landIndex % 4;
        model.row = landIndex / 4;
        var pos = originalPos[model.col] + model.row * landIterator;
        Debuger.LogFormat("Showland:{0} pos:{1} time:{2}", landIndex, pos, Time.time);
        LandController land = objPools.GetElement();
        land.transform.localPosition = pos;
        land.name = string.Format("land-{0}", landIndex);
        model.transPos = land.gameObject.transform.position;
        land.BindModel(model);
        model.NotifyChange(NotifyViewType.show);
        sortingLayerManager.AddElement(land.gameObject);
    }

    /// <summary>
    /// Returns the controller to the pool so a later CreateLand can reuse it.
    /// </summary>
    private void DeleteLand(DeleteLandMsg msg)
    {
        objPools.CacheToBackEnd(msg.controller);
    }

    private UserInfo userInfo
    {
        get { return UserInfo.instance; }
    }

    /// <summary>
    /// Detaches the tree-state view and clears the selection flag on every land.
    /// </summary>
    public void HideSelectLand()
    {
        treeStateCtl.UnBindModel();
        landModels.ForEach(info => info.isSelected = false);
    }

    private void InitEnlargePanel(OnLandTypeRespMsg msg)
    {
    }

    /// <summary>
    /// Chooses the panel's UI offset by screen size: exactly 1920x1080 gives (-252, 65), any width
    /// of 2160 gives (-285, 65), and every other size gives (-252, 70).
    /// </summary>
    private void ShowEnlargePanel(int landIndex)
    {
        if(GameTool.UIScreen().x == 1920 && GameTool.UIScreen().y == 1080)
        {
            TMessage.Notify(new ShowEnlargeViewMsg() { LandIndex = landIndex, OffPos = new Vector2(-252, 65) });
        }
        else if( GameTool.UIScreen().x == 2160 )
        {
            TMessage.Notify(new ShowEnlargeViewMsg() { LandIndex = landIndex, OffPos = new Vector2(-285, 65) });
        }
        else
        {
            TMessage.Notify(new ShowEnlargeViewMsg() { LandIndex = landIndex, OffPos = new Vector2(-252, 70) });
        }
    }
    private void HideEnlargePanel()
    {
        if (enlargePanel)
        {
            enlargePanel.Hide();
        }
    }

    /// <summary>
    /// Clears the old selection and selects the land only if it is bought. In the player's own farm
    /// it closes panels, binds the tree-state view and refreshes the land. Unbought land stops
    /// there. For empty bought land it opens the give view when give mode is on, or the saw view
    /// otherwise. For planted land only the shake-tree state reacts, with a toast that depends on
    /// whether a guardian was bought. In any other farm state the click is only logged.
    /// </summary>
    private void OnLandClick(LandClickMsg msg)
    {
        LandModel model = msg._landModel;
        HideSelectLand();
        Debuger.Log("点击土地" + model.treeState);
        if (!model.notBought)
        {
            model.isSelected = true;
        }
        if (GameService.state.farmState == FarmState.my)
        {
            HideEnlargePanel();
            if (sawPanel != null)
            {
                sawPanel.Hide();
            }
            treeStateCtl.BindModel(model);
            model.NotifyChange(NotifyViewType.update);
            if (model.notBought) { return; }
            Debuger.Log("abab");
            if (model.isEmpty)
            {
                Debuger.Log("土地为空");
                // Set by ShowSmallestGiveLand, this flag switches empty-land clicks from planting
                // to giving.
                if (UICache.showingGiveLandInfoView)
                {
                    Debuger.Log("打开了赠送土地");
                    // Land type 101 is refused with a toast instead of opening the give view.
                    if(model.landType == 101)
                    {
                        UIViewSingleton<ToastManager>.Instance.Show("黄土地不可赠送", TOAST_TYPE.landscape);
                    }
                    else
                    {
                        TMessage.Notify(new ShowGiveLandInfoViewMsg()
                        {
                        _landInfo = model
                        });
                    }
                }
                else
                {
                    Debuger.Log("dsda");
                    TMessage.Notify(new ShowSawViewMsg()
                    {
                        LandIndex = model.landIndex
                    });
                }
            }
            else
            {
                TreeState treeState = model.treeState;

                switch (treeState)
                {
                    case TreeState.摇树:
                        if (GuardianManager.selfModel.hasBought)
                        {
                            UIViewSingleton<ToastManager>.Instance.Show("别着急，管家会帮您收的～", TOAST_TYPE.landscape);
                        }
                        else
                        {
                            UIViewSingleton<ToastManager>.Instance.Show("赶紧去邀请好友帮忙摇树吧～", TOAST_TYPE.landscape);
                        }
                        break;
                }

            }
        }
        else
        {
            Debuger.Log("我已");
        }
    }

    /// <summary>
    /// Ignored while visiting a friend's farm. It reuses OnLandClick for the clicked land and then
    /// overrides that call's result: it selects the next unbought land, opens the enlarge panel,
    /// hides the saw panel, and unbinds the tree-state view that OnLandClick had just bound.
    /// </summary>
    private void OnLandEnlargeClick(EnlargeLandClickMsg msg)
    {
        if (GameService.state.farmState == FarmState.friend)
        {
            return;
        }
        int index = msg.iValue;
        HideSelectLand();
        OnLandClick(new LandClickMsg() { _landModel = LandModel.All.Find((LandModel x) => { return x.landIndex == index; }) });
        // Indexes the list by position with the first unbought landIndex.
        landModels[currentToBeEnlargeIndex].isSelected = true;
        ShowEnlargePanel(index);
        if (sawPanel != null)
        {
            sawPanel.Hide();
        }
        treeStateCtl.UnBindModel();
    }
    private void OnEnlargeBeginDrag(EnlargeBeginDragMsg msg)
    {
        enlargeLandTypeId = msg.iValue;
    }
    /// <summary>
    /// A null message is ignored, and a target of -1 means the drop hit no land; in both cases no
    /// prompt appears. On confirm the buy request goes out, and the target index and coin cost are
    /// stored in UICache for use once the purchase completes. Cancel does nothing.
    /// PromptManager.Show returns early while a prompt is open, so a second drop made during that
    /// time raises no new prompt.
    /// </summary>
    private void OnEnlargeEndDrag(EnlargeEndDragMsg msg)
    {
        if (msg == null)
        {
            return;
        }
        enlargeLandTypeId = msg.landType;
        int targetLandIndex = msg.iValue;
        landModels.ForEach(info => info.waitingToBuy = false);
        if (enlargePanel != null)
        {
            enlargePanel.Hide();
        }
        if (targetLandIndex != -1 && landModels[targetLandIndex].notBought)
        {
            var landTypeInfo = GameService.data.landTypeDescList.Find(typeInfo => typeInfo.ID == enlargeLandTypeId);
            MonoSingleton<PromptManager>.Instance.Show(string.Format("您确定花费<color=#ee4613>{0}</color>游戏币\n扩建一块<color=#1e8170>{1}</color>吗？", landTypeInfo.Value, landTypeInfo.LandType), () =>
            {
                KBEngine.Account.baseCall.Land.reqBuyLand(0, (uint)enlargeLandTypeId);
                UICache.landIndexToEnlarge = targetLandIndex;
                UICache.coinsToEnlarge = landTypeInfo.Value;
            }, () =>
             {

             }, -1f, PROMPT_TYPE.landscape);
        }
    }

    /// <summary>
    /// Plants only on bought, empty land, and -1 means the drop hit no land. The server index is
    /// one-based, so landIndex 3 is sent as 4.
    /// </summary>
    private void OnSawDrag(SawDragMsg msg)
    {
        int landIndex = msg.iValue;
        if (landIndex == -1)
        {
            return;
        }
        LandModel View = landModels[landIndex];
        Debuger.LogFormat("landmanager OnSawEndDrag :{0}",View.ToString());
        if (landIndex != -1 && View.isEmpty && !View.notBought)
        {
            landIndex += 1;
            KBEngine.Account.baseCall.Land.reqPlant((uint)landIndex, (uint)msg.itemId);
            Debuger.LogFormat("reqPlant  index:{0} itemId:{1}", landIndex, msg.itemId);
        }
    }

    /// <summary>
    /// Picks the first bought, empty land in list order other than landIndex 0. It shows a toast
    /// and stops when none exists or when fewer than two models are loaded. Otherwise it turns on
    /// give mode so later empty-land clicks open the give view, hides the main buttons, and selects
    /// the chosen land.
    /// </summary>
    private void ShowSmallestGiveLand(ShowSmallestGiveLandMsg msg)
    {
        Debuger.Log("GameService.data.landInfos.Count" + landModels.Count);
        for (int i = 0; i < landModels.Count; ++i)
        {
            Debuger.Log(landModels[i].landIndex);
        }
        LandModel model = landModels.Find(info => !info.notBought && info.isEmpty
        && info.landIndex != 0
        );
        if(model == null)
        {
            UIViewSingleton<ToastManager>.Instance.Show("当前没有可赠送的空土地", TOAST_TYPE.landscape);
            return;
        }
        if (landModels.Count < 2)
        {
            Debuger.Log(landModels.Count);
            UIViewSingleton<ToastManager>.Instance.Show("当前没有可赠送的空土地", TOAST_TYPE.landscape);
            return;
        }
        else
        {
           
                UICache.showingGiveLandInfoView = true;
                TMessage.Notify(new ShowGiveLandInfoViewMsg()
                {
                    _landInfo = model
                });
            TMessage.Notify<DeactiveMainViewBtnsMsg>();
            landModels[model.landIndex].isSelected = true;
        }
    }

    /// <summary>
    /// A new mouse press or first-touch begin closes panels and selection unless the press lands on
    /// a UI object whose reported parent is tagged SawUI or whose reported result is
    /// useFertilizerBtn or enlargebtn. The whole check is skipped during a drag or while the AR
    /// view is showing.
    /// </summary>
    void Update()
    {
        if(SpriteClickListener.isDrag)
        {
            //正在拖动物体时，不接受其他鼠标点击响应
            return;
        }
        if (ARView.isShowing)
        {
            return;
        }
        if ((Input.GetMouseButtonDown(0) || ((Input.touchCount > 0) && (Input.GetTouch(0).phase == TouchPhase.Began))))
        {
            bool canHide = true;
            string result = string.Empty;
            Transform resultParent;
            if (GameTool.IsClickOnUI(out resultParent))
            {
                if (resultParent.tag == "SawUI")
                {
                    canHide = false;
                }
            }
            if (GameTool.IsClickOnUI(ref result))
            {
                if (result == "useFertilizerBtn" || result == "enlargebtn")
                {
                    canHide = false;
                }
            }
            if (canHide)
            {
                HideActive();
            }
        }
    }

    /// <summary>
    /// Each panel is hidden only if it is assigned and showing; the tree-state view and every
    /// land's selection are always cleared.
    /// </summary>
    void HideActive()
    {
        if (enlargePanel != null && enlargePanel.isShow)
        {
            HideEnlargePanel();
        }
        if (sawPanel != null && sawPanel.isShow)
        {
            sawPanel.Hide();
        }
        treeStateCtl.UnBindModel();
        HideSelectLand();
    }

    /// <summary>
    /// Both panels must be assigned, because neither is null-checked here.
    /// </summary>
    public bool CheckEnlargeAndSawShow()
    {
        return enlargePanel.isShow || sawPanel.isShow;
    }

    /// <summary>
    /// Relies on a model with this landIndex existing and on its transPos having been set by
    /// CreateLand.
    /// </summary>
    public Vector2 GetCanvasPosByLandIndex(int landIndex, Vector2 UIoffset)
    {
        var worldPos = LandModel.All.Find(x=>x.landIndex == landIndex).transPos;
        return Utils.GetCanvasPosByWorld(worldPos, CanvasManager.Instance.canvas, UIoffset);
    }

    /// <summary>
    /// Subscribes every handler while enabled, and creates the pool only on the first enable so
    /// earlier controllers are kept.
    /// </summary>
    void OnEnable()
    {
        TMessage.AddListener<ShowLandsMsg>(ShowLands);
        TMessage.AddListener<LandClickMsg>(OnLandClick);
        TMessage.AddListener<EnlargeLandClickMsg>(OnLandEnlargeClick);
        TMessage.AddListener<EnlargeEndDragMsg>(OnEnlargeEndDrag);
        TMessage.AddListener<EnlargeBeginDragMsg>(OnEnlargeBeginDrag);
        TMessage.AddListener<OnLandTypeRespMsg>(InitEnlargePanel);
        TMessage.AddListener<SawDragMsg>(OnSawDrag);
        TMessage.AddListener<ShowSmallestGiveLandMsg>(ShowSmallestGiveLand);
        TMessage.AddListener<CreateLandModelMsg>(CreateLand);
        TMessage.AddListener<DeleteLandMsg>(DeleteLand);
        if (objPools == null)
        {
            objPools = new Utils.ObjPool<LandController>(landPrefab, transform);
        }
    }

    /// <summary>
    /// Removes exactly the listeners added in OnEnable and closes the enlarge panel.
    /// </summary>
    void OnDisable()
    {
        TMessage.RemoveListener<ShowLandsMsg>(ShowLands);
        TMessage.RemoveListener<LandClickMsg>(OnLandClick);
        TMessage.RemoveListener<EnlargeLandClickMsg>(OnLandEnlargeClick);
        TMessage.RemoveListener<EnlargeEndDragMsg>(OnEnlargeEndDrag);
        TMessage.RemoveListener<EnlargeBeginDragMsg>(OnEnlargeBeginDrag);
        TMessage.RemoveListener<OnLandTypeRespMsg>(InitEnlargePanel);
        TMessage.RemoveListener<SawDragMsg>(OnSawDrag);
        TMessage.RemoveListener<ShowSmallestGiveLandMsg>(ShowSmallestGiveLand);
        TMessage.RemoveListener<CreateLandModelMsg>(CreateLand);
        TMessage.RemoveListener<DeleteLandMsg>(DeleteLand);
        HideEnlargePanel();
    }
}
