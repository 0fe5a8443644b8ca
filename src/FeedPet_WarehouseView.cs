/*
 * Runs the feed-pet warehouse panel, which lists fodder, feed props and certificates under three
 * tabs chosen by toggles[0], toggles[1] and toggles[2]. Each tab shows one UIRoot entry or a
 * shared empty panel. InitUi builds the fodder and certificate items once from pooled prefabs, and
 * each Show refreshes them through NotifyChange. When opened with a message, the panel keeps the
 * place index and shows a confirm button, and the item picked through SendToSawPanel is consumed
 * there on confirmation. Hiding notifies FeedPetWarehouseViewCloseMsg, so the main feed-pet screen
 * switches its warehouse toggle off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static Utils;
using CoreFramework;
using System.Collections;

public class FeedPet_WarehouseView : UIViewControllerWithCloseBtn {

    #region 组件
    public GameObject fodderItemPrefab;
    public GameObject certificateItemPrefab;
    public GameObject emptyRoot;
    public Transform fodderItemRoot;
    public Transform certificateItemRoot;
    public Toggle[] toggles;
    public Text emptyText;
    public ToggleGroup toggleGroupFodder;
    public ToggleGroup toggleGroupCertif;
    public Button gotoShopBtn;
    public Button confirmBtn;
    public Button leftBtn;
    public Button rightBtn;
    public GameObject[] UIRoot;
    public PageScrollView pageScrollView;
    #endregion
    
    /// <summary>
    /// Filters ItemModel.All again on every access, so each loop step in IshaveFodder runs a fresh
    /// search.
    /// </summary>
    private List<ItemModel> FodderModels {
        get {
            _fodderItemModels = ItemModel.All.FindAll(item => item.itemDesc.itemInfoType == ItemInfoType.fodder);
            return _fodderItemModels;
        }
    }
    /// <summary>
    /// True when at least one fodder model has a non-zero num. An empty list gives false.
    /// </summary>
    private bool IshaveFodder {
        get {
            for (int i = 0; i < FodderModels.Count; i++) {
                if (FodderModels[i].num != 0) {
                    return true;
                }
            }
            return false;
        }
    }
    private List<ItemModel> CertificateModels {
        get {
            _certificateItemMdl = ItemModel.All.FindAll(modle => modle.itemDesc.itemInfoType == ItemInfoType.certificate);
            // Sorted ascending by state: states 2, 0, 1 become 0, 1, 2, so certificates with a
            // lower state are generated first.
            _certificateItemMdl.Sort((a, b) => { return a.state - b.state; });
            return _certificateItemMdl;
        }
    }
    private bool isHaveCertificate {
        get {
            for (int i = 0; i < CertificateModels.Count; i++) {
                if (CertificateModels[i].num != 0) {
                    return true;
                }
            }
            return false;
        }
    }
    private List<ItemModel> FeedPropModels {
        get {
            // Unlike the other two lists, props are filtered once on first access and then reused.
            if (_propItemModles == null)
            {
                _propItemModles = ItemModel.All.FindAll(item => item.itemDesc.itemInfoType == ItemInfoType.feedProps);
            }
            return _propItemModles;
        }
    }
    private bool IshaveProp {
        get {
            for (int i = 0; i < FeedPropModels.Count; i++) {
                if (FeedPropModels[i].num != 0) {
                    return true;
                }
            }
            return false;
        }
    }
    //默认是饲料

    void IsEmpty() {
        // The checks run in this order, and only the tab held in warehouseSate can match. An empty
        // fodder or prop tab also picks the shop tab that GoToShop opens, while an empty
        // certificate tab hides the shop button. If nothing matches, the empty panel is closed
        // only when it was open.
        if (!IshaveFodder && warehouseSate == feetWarehouseSate.fodder) {
            _feetShopDaTab = feetShopTab.fodder;
            EmptyControl(true, true);

        } else if (!IshaveProp && warehouseSate == feetWarehouseSate.prop) {
            _feetShopDaTab = feetShopTab.props;
            EmptyControl(true, true);
        } else if (!isHaveCertificate && warehouseSate == feetWarehouseSate.certificate) {
            EmptyControl(true, false);
        } else if (isOpenEmpty) {
            EmptyControl(false, false);
        }
    }
    //设置空库存
    private void EmptyControl(bool active, bool isHasShopBtn) {
        // The message text follows whether the shop button is shown, and isOpenEmpty mirrors
        // active.
        emptyRoot.SetActive(active);
        gotoShopBtn.gameObject.SetActive(isHasShopBtn);
        if (!isHasShopBtn) {
            emptyText.text = "当前没有兑换券";
        }
        else {
            emptyText.text = "您的库存不足啦, 赶快去商店进货吧！";
        }
        if (active) {
            isOpenEmpty = true;
        }
        else {
            isOpenEmpty = false;
        }
    }

    private List<ItemModel> _fodderItemModels;
    private List<ItemModel> _certificateItemMdl;
    private List<ItemModel> _propItemModles;
    Utils.ObjPool<FeedPetWarehouseFodderController> fodder_objPool;
    Utils.ObjPool<FeedPetWarehouseFodderController> prop_objPool;
    Utils.ObjPool<FeedPetWarehouseCertificiItemController> certificate_objPool;
    /// <summary>
    /// GetItemModle sets this from SendToSawPanel, and confirmBtnClick reads it, so an item must be
    /// picked before confirming.
    /// </summary>
    public ItemModel SeletItem;
    bool isOpenEmpty;
    private feetWarehouseSate warehouseSate;
    private feetShopTab _feetShopDaTab;
    /// <summary>
    /// Place index passed to reqEatfodder. Only Show updates it, and only when it receives a
    /// non-null message.
    /// </summary>
    public int placeIndex;

    public override void InitUi() {
        Init_objPool();
        InitItems();
    }
    void Init_objPool() {
        // Both pools are created together, guarded by the fodder pool alone.
        if (fodder_objPool == null) {
            fodder_objPool = new Utils.ObjPool<FeedPetWarehouseFodderController>(fodderItemPrefab, fodderItemRoot);
            certificate_objPool = new Utils.ObjPool<FeedPetWarehouseCertificiItemController>(certificateItemPrefab, certificateItemRoot);
        }
    }
    public void Show(ShowFeedPetWarehouseViewMsg msg) {
        base.Show();
        UICache.IsShowFeedPet_Warehouse = true;
        // A non-null message means the panel was opened for a specific place, so feeding through
        // the confirm button is allowed.
        if (msg != null)
        {
            placeIndex = msg.index;
            confirmBtn.gameObject.SetActive(true);
        }
        else
        {
            confirmBtn.gameObject.SetActive(false);
        }
        UpdateItemView(FodderModels);
        UpdateItemView(CertificateModels);
        // Setting the toggle fires ToggleFodder only if it was off. ToggleFodder is therefore also
        // called directly, so the fodder tab is set up on every show.
        toggles[0].isOn = true;
        ToggleFodder(true);       
    }
    //设置显示点开物品的位置
    void SeletView(List<ItemModel> models) {
        // Sends NotifyViewType.sort to the first model whose num is above zero, then stops. If no
        // model has stock, nothing is sent.
        for (int i = 0; i < models.Count; i++) {
            if (models[i].num > 0) {
                models[i].NotifyChange(NotifyViewType.sort);
                return;
            }
        }
    }
    void UpdateItemView(List<ItemModel> models) {
        for (int i = 0; i < models.Count; i++) {
            models[i].NotifyChange(NotifyViewType.update);
        }
    }
    void InitItems() {
        // Prop items are not generated here. Fodder items get NotifyViewType.show through the
        // fodder overload, and certificate items are also added to the page list.
        FodderModels.
            ForEach(x => GenItem(x, fodder_objPool, NotifyViewType.show));
        CertificateModels.
           ForEach(x => GenItem(x, certificate_objPool));
    }

    public FeedPetWarehouseFodderController GenItem(ItemModel itemModel, Utils.ObjPool<FeedPetWarehouseFodderController> objPool, NotifyViewType notifyViewType)
    {
        var item = objPool.GetElement(false);
        item.transform.SetAsLastSibling();
        item.BindModel(itemModel);
        itemModel.NotifyChange(notifyViewType);
        item.GetComponent<Toggle>().group = toggleGroupFodder;
        return item;
    }
    public FeedPetWarehouseCertificiItemController GenItem(ItemModel modle, Utils.ObjPool<FeedPetWarehouseCertificiItemController> objPool) {
        var item = objPool.GetElement(false);
        item.transform.SetAsLastSibling();
        item.BindModel(modle);
        modle.NotifyChange(NotifyViewType.show);
        item.GetComponent<Toggle>().group = toggleGroupCertif;
        // Only certificate items join pageScrollView.itemList, so paging and the arrows apply to
        // certificates.
        pageScrollView.itemList.Add(item.gameObject);
        return item;
    }
    

    void GoToShop() {
        // Hides first, then opens the shop on the tab that IsEmpty chose for the last empty fodder
        // or prop tab.
        Hide();
        TMessage.Notify(new ShowFeedPetShopViewMsg() { _feetShopTob = _feetShopDaTab });
    }

    /// <summary>
    /// 确定使用道具
    /// </summary>
    void confirmBtnClick()
    {
        // The prompt shows the item name and its effect divided by 60 as hours; an effect of 90
        // shows as 1.5. On confirm, one unit is requested for placeIndex and the panel hides.
        // Cancelling does nothing.
        MonoSingleton<PromptManager>.Instance.Show(string.Format("确定消耗一包<color=#FF4B14>{0}</color>\r\n让{1}成长<color=#228271>{2}小时</color>吗?", ItemDesc.GetItemDescByItemId(SeletItem.itemId).ItemName,"金鸡", ItemModel.ItemIdToItemModle(SeletItem.itemId).GetItemEffect() / 60f), () =>
        {
            KBEngine.Account.baseCall.Farm.reqEatfodder((uint)placeIndex,(uint)SeletItem.itemId,1);
            Hide();           
        },
            ()=>
        {

        },
            -1,
            PROMPT_TYPE.landscape, 60);
    }

    //获取点击物品model
    void GetItemModle(SendToSawPanel msg) {
        SeletItem = msg.model;
    }
    
    public override void Hide() {
        // Returns to the fodder tab for the next show.
        toggles[0].isOn = true;
        UICache.IsShowFeedPet_Warehouse = false;
        // FeedPetView listens for this and switches its warehouse toggle off.
        TMessage.Notify<FeedPetWarehouseViewCloseMsg>(null);
        UICache.IsGiveFriendItemUuid = 0;
        pageScrollView.Init(true);
        pageScrollView.currPage = 0;
        leftBtn.gameObject.SetActive(false);
        // Clearing the flag lets FixedUpdate start a new arrow coroutine when the panel is next
        // shown.
        refreshLeftRightBtnRunning = false;
        base.Hide();
    }
    void SetLeftRightBtn()
    {
        // Stops the running arrow coroutine and resets paging. The flag is cleared, so FixedUpdate
        // restarts polling on its next step.
        if (refreshLeftRightBtnCoroutine != null)
        {
            StopCoroutine(refreshLeftRightBtnCoroutine);
            refreshLeftRightBtnCoroutine = null;
        }
        pageScrollView.Init(true);
        pageScrollView.currPage = 0;
        leftBtn.gameObject.SetActive(false);
        refreshLeftRightBtnRunning = false;
    }
    //饲料
    private void ToggleFodder(bool ison) {
        if (ison) {
            warehouseSate = feetWarehouseSate.fodder;
            SetRootActive(0);
            SeletView(FodderModels);
            SetLeftRightBtn();
        }
    }
    private void ToggleCertificate(bool ison) {
        if (ison) {
            warehouseSate = feetWarehouseSate.certificate;
            SetRootActive(2);
            SeletView(CertificateModels);
            // The certificate tab re-lays its pages with Init(false) instead of resetting them,
            // and the arrow coroutine keeps running.
            pageScrollView.Init(false);
        }
    }

   private void ToggleProp(bool ison) {
        if (ison) {
            warehouseSate = feetWarehouseSate.prop;
            SetRootActive(1);
            SetLeftRightBtn();
        }
    }
    void SetRootActive(int index) {
        // Activates only the root at index, and only when its category has stock; every other root
        // is turned off. For index 2 with no certificates, all roots are off, and IsEmpty then
        // shows the empty panel without a shop button.
        for (int i = 0; i < UIRoot.Length; i++) {
            if (index == i) {
                if(i==0 && IshaveFodder)
                {
                    UIRoot[0].SetActive(true);
                }
                else if (i == 1 && IshaveProp) {
                    UIRoot[1].SetActive(true);
                }
                else if (i == 2 && isHaveCertificate) {
                    UIRoot[2].SetActive(true);
                }
                else
                {
                    UIRoot[i].SetActive(false);
                }
            }
            else {
                UIRoot[i].SetActive(false);
            }
        }
        IsEmpty();
    }
    
    void Update() {
        if (ARView.isShowing) {
            return;
        }
        // A new mouse press or touch closes any item menu, unless it lands on one of the three
        // named UI elements. Presses that land off the UI also close it.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) {
            bool isDown = true;
            string clickButton = string.Empty;
            if (GameTool.IsClickOnUI(ref clickButton)) {
                //有某些需求，玩家操作时不能取消菜单的显示
                if (clickButton == "Menubg" || clickButton == "UseItemBtn" || clickButton == "GiveFriendItemBtn") {
                    isDown = false;
                }
            }

            if (isDown) {
                TMessage.Notify<HideItemMenuMsg>(null);
            }
        }
    }
  
    bool refreshLeftRightBtnRunning;
    Coroutine refreshLeftRightBtnCoroutine;
    private void AddCertificateItem(AddItemViewMsg msg)
    {
        // Only certificate items are added. The new item goes first among its siblings but is
        // appended to the page list, and then the pages are re-laid.
        if (ItemDesc.GetItemDescByItemId(msg.model.itemId).itemInfoType == ItemInfoType.certificate)
        {
            var item = GenItem(msg.model, certificate_objPool);
            item.transform.SetAsFirstSibling();
            pageScrollView.Init(false);
        }
    }

    /// <summary>
    /// Counts every certificate model, including those with num zero: 5 models show the arrows and
    /// 4 do not. This holds whichever tab is open.
    /// </summary>
    bool showPageNavBtns { get { return CertificateModels.Count > 4; } }

    void FixedUpdate()
    {
        if (!isShow) { return; }
        if (refreshLeftRightBtnRunning)
        {
            return;
        }
        refreshLeftRightBtnCoroutine = StartCoroutine(RefreshLeftRightBtn());
    }

    IEnumerator RefreshLeftRightBtn()
    {
        refreshLeftRightBtnRunning = true;
        while (true)
        {
            yield return Yield.GetYieldForSeconds(0.2f);
            // With few certificates, both arrows are hidden, but only when one of them is still
            // active.
            if (showPageNavBtns)
            {
                if (pageScrollView.currPage == 0)
                {
                    leftBtn.gameObject.SetActive(false);
                }
                else
                {
                    leftBtn.gameObject.SetActive(true);
                }
                if (pageScrollView.currPage == pageScrollView.pageCount)
                {
                    rightBtn.gameObject.SetActive(false);
                }
                else
                {
                    rightBtn.gameObject.SetActive(true);
                }
            }
            else if (leftBtn.gameObject.activeSelf || rightBtn.gameObject.activeSelf)
            {
                leftBtn.gameObject.SetActive(false);
                rightBtn.gameObject.SetActive(false);
            }
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        toggles[0].onValueChanged.AddListener(ToggleFodder);
        toggles[1].onValueChanged.AddListener(ToggleProp);
        toggles[2].onValueChanged.AddListener(ToggleCertificate);
        AddButtonListener(gotoShopBtn, GoToShop);
        AddListener<ShowFeedPetWarehouseViewMsg>(Show);
        AddButtonListener(confirmBtn, confirmBtnClick);
        this.AddListener<HideFeedPetWarehouseViewMsg>((msg) => {
            Hide();
        });


        this.AddListener<SendToSawPanel>(GetItemModle);
        AddListener<AddItemViewMsg>(AddCertificateItem);
        AddButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        AddButtonListener(rightBtn, pageScrollView.BtnRightGo);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(gotoShopBtn, GoToShop);
        RemoveButtonListener(confirmBtn, confirmBtnClick);
        RemoveButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        RemoveButtonListener(rightBtn, pageScrollView.BtnRightGo);
        RemoveListener<ShowFeedPetWarehouseViewMsg>(Show);
        // The hide listener is a lambda with no stored reference, so every listener for that
        // message is removed instead.
        RemoveAllListeners<HideFeedPetWarehouseViewMsg>();
        RemoveListener<SendToSawPanel>(GetItemModle);
        toggles[0].onValueChanged.RemoveListener(ToggleFodder);
        toggles[1].onValueChanged.RemoveListener(ToggleProp);
        toggles[2].onValueChanged.RemoveListener(ToggleCertificate);
        RemoveListener<AddItemViewMsg>(AddCertificateItem);
    }
}
