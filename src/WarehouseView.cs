/*
 * A Unity warehouse screen with four tabs (farm supplies, fruit, props and skins) that shows the
 * player's items as pooled rows and shows an empty panel with a shop shortcut when the current tab
 * has nothing. InitUi must run first: it builds the object pools and then fills every tab through
 * OnCreateItemViewMsg and the ShowProduct overloads. Show later refreshes the counts on existing
 * rows and adds rows for skins that are not yet bound. The toggle handlers route through
 * SetToggleActive and IsEmpty, which share warehouseSate, wareHoussIsEmptyType and isOpenEmpty.
 * Message, toggle and button listeners are added in OnEnable and removed in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WarehouseView : UIViewController {
    public Toggle toggle_Agriculturalsupplies;
    public Toggle toggle_fruit;
    public Toggle toggle_Props;
    public Toggle toggle_Skin;

    public Button closeBtn0;
    public Button gotoShopBtn;
    public GameObject normalRoot;
    public GameObject emptyRoot;
    public Transform farmItemParent;
    public Transform propItemParent;
    public Transform skinItemParent;
    public Transform fruitItemParent;
    /// <summary>
    /// Index order is fixed by the toggle handlers: 0 is farm supplies, 1 props, 2 skins and 3
    /// fruit.
    /// </summary>
    public ToggleStuff[] toggleStuffs;
    public Transform productNumItem;
    public Transform productSkinItem;
    /// <summary>
    /// Its itemList holds only the skin rows added by the skin ShowProduct overload, plus objects
    /// added or removed through UpdateScrollItemNum messages.
    /// </summary>
    public PageScrollView pageScrollView;
    public Button leftBtn;
    public Button rightBtn;
    public Text txtGetBi;
    public FruitView fruitView;
    public Image Dian_Props;

    /// <summary>
    /// Set by IsEmpty and read by OnGotoShopClick to choose the shop tab; an empty fruit tab also
    /// maps to the seed tab.
    /// </summary>
    private ShopDefaultTab wareHoussIsEmptyType;
    /// <summary>
    /// The current tab; IsEmpty reads it to decide which emptiness check and which content root
    /// apply.
    /// </summary>
    private WarehouseSate warehouseSate;

    /// <summary>
    /// Tracks whether the empty panel is showing, so IsEmpty hides it only after it was opened.
    /// </summary>
    private bool isOpenEmpty = false;

    /// <summary>
    /// The farm, prop and fruit pools clone the same productNumItem template but parent the clones
    /// under different containers.
    /// </summary>
    Utils.ObjPool<ProductNumController> farmProD_objPool;
    Utils.ObjPool<ProductNumController> propProD_objPool;
    Utils.ObjPool<ProductNumController> fruitProD_objPool;
    Utils.ObjPool<SkinItemController> skinPro_objPool;


    GameObject[] item = new GameObject[3];
    /// <summary>
    /// Each read queries the full ItemModel set again, so the result reflects the current inventory
    /// and is never cached.
    /// </summary>
    List<ItemModel> farmProductModel {
        get {
            return GetFarmProductInfosByType();
        }
    }

    List<ItemModel> fruitProductModel {
        get {
            return GetFruitProductInfosByType();
        }
    }


    /// <summary>
    /// Logs every prop's description before returning the freshly filtered list.
    /// </summary>
    List<ItemModel> propProductModel {
        get {
            var ss = GetPropProductInfosByType();
            ss.ForEach(x => 
            {
                Debug.Log("ggg: " + x.itemDesc.ToLongStr());
            });
            return ss;
        }
    }

    List<SkinItemModel> skinProductModel {
        get {
            return GetSkinItemModels();
        }
    }

    List<ItemModel> _itemInfos {
        get {
            return CoreFramework.Model.GetAll<ItemModel>();
        }
    }

    /// <summary>
    /// True when the page list holds more objects than CONST.WAREHOUSELIST_NUM; with a limit of 8,
    /// nine objects give true and eight give false.
    /// </summary>
    bool showPageNavBtns {
        get {
            if (GetFarmProductInfosByType() == null) {
                return false;
            }

            return pageScrollView.itemList.Count > (CONST.WAREHOUSELIST_NUM);
        }
    }

    //获取农业物资
    List<ItemModel> GetFarmProductInfosByType() {
        // Keeps items whose ItemDesc type string equals one of the two farm-supply type strings;
        // the description is looked up once for each comparison.
        return _itemInfos.FindAll(pInfo => ItemDesc.GetItemDescByItemId(pInfo.itemId).ItemType == "种子" || ItemDesc.GetItemDescByItemId(pInfo.itemId).ItemType == "化肥");
    }
    //获取果实物资
    List<ItemModel> GetFruitProductInfosByType() {
        return _itemInfos.FindAll(pInfo => ItemDesc.GetItemDescByItemId(pInfo.itemId).ItemType == "果实");
    }

    /// <summary>
    /// Orders all skins so the current skin comes first and the rest follow by descending itemId,
    /// then flags only index 0 as the first model. For example, if the current skin is id 3 and the
    /// others are 1 and 5, the order becomes 3, 5, 1.
    /// </summary>
    List<SkinItemModel> GetSkinItemModels() {
        var list = SkinItemModel.All;

        // Two non-current skins compare by itemId reversed; two current skins compare equal; a
        // current skin always sorts before a non-current one.
        list.Sort((x, y) =>
        {
            var flagX = ItemModel.IsCurrentSkin(x);            
            var flagY = ItemModel.IsCurrentSkin(y);

            if (!flagX && !flagY) {
                return y.itemId.CompareTo(x.itemId);
            }
            if (flagX && flagY) {
                return 0;
            }

            if (flagX) {
                return -1;
            }

            if (flagY) {
                return 1;
            }

            return 0;
        });

        // Clears the flag on every other entry so a skin that was first in an earlier sort does
        // not keep it.
        for (int i = 0; i < list.Count; i++) {

            if (i == 0) {
                Debuger.Log("fristname=" + list[i].itemId);
                list[i].isFirstModel = true;
            }
            else {
                list[i].isFirstModel = false;
            }

        }

        return list;
    }



    /// <summary>
    /// Unlike the farm and fruit queries, this one uses each item's itemInfoType enum, which takes
    /// present and props items, instead of a type string.
    /// </summary>
    List<ItemModel> GetPropProductInfosByType() {
         return ItemModel.All.FindAll(item => (item.itemDesc.itemInfoType == ItemInfoType.present ||
             item.itemDesc.itemInfoType == ItemInfoType.props
             ));
    }



    protected override void Awake() {

    }

    /// <summary>
    /// Must run before any ShowProduct call, because the pools only exist after this method.
    /// </summary>
    private void Init_objPool() {
        farmProD_objPool = new Utils.ObjPool<ProductNumController>((productNumItem).gameObject, farmItemParent);
        fruitProD_objPool = new Utils.ObjPool<ProductNumController>((productNumItem).gameObject, fruitItemParent);
        propProD_objPool = new Utils.ObjPool<ProductNumController>((productNumItem).gameObject, propItemParent);
        skinPro_objPool = new Utils.ObjPool<SkinItemController>((productSkinItem).gameObject, skinItemParent);
    }

    /// <summary>
    /// Builds the pools, creates every row, and then shows the props red dot only when
    /// UICache.WareHouseNewAwardNum is positive.
    /// </summary>
    public override void InitUi() {
        Init_objPool();

        Debuger.Log("woaini");

        OnCreateItemViewMsg();



        if (UICache.WareHouseNewAwardNum > 0) {
            Dian_Props.gameObject.SetActive(true);
        }
        else {
            Dian_Props.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The message argument is ignored and defaults to null, so InitUi calls this directly. Each
    /// call asks the pools for one element per item in every category, then selects the farm tab
    /// and copies the currency name from fruitView.
    /// </summary>
    void OnCreateItemViewMsg(CreateItemViewMsg msg = null) {
        farmProductModel.ForEach(x => {
            ShowProduct(x, farmProD_objPool, NotifyViewType.show);
        });
        fruitProductModel.ForEach(x =>
        {
            ShowProduct(x, fruitProD_objPool, NotifyViewType.show);
        });
        skinProductModel.ForEach(x => {
            ShowProduct(x, skinPro_objPool, NotifyViewType.show);
            // A sort notification follows each skin's show notification.
            x.NotifyChange(NotifyViewType.sort);
        }); ;
        propProductModel.ForEach(x => {
            ShowProduct(x, propProD_objPool, NotifyViewType.show);
        });
        onAgriculturalsuppliesToggled(true);

        txtGetBi.text = fruitView.GetBiName;
    }

    /// <summary>
    /// Appending each row as the last sibling keeps the on-screen order the same as the list order.
    /// The show notification is sent only after binding, so the bound controller receives it.
    /// </summary>
    public ProductNumController ShowProduct(ItemModel itemModel, Utils.ObjPool<ProductNumController> obj, NotifyViewType notifyViewType) {
        var e = obj.GetElement();
        e.transform.SetAsLastSibling();
        e.BindModel(itemModel);
        itemModel.NotifyChange(notifyViewType);
        return e;
    }

    /// <summary>
    /// Skin rows are inserted at the top, so one pass over the sorted skin list lays them out in
    /// reverse. Only skin rows join pageScrollView.itemList here.
    /// </summary>
    public SkinItemController ShowProduct(SkinItemModel itemModel, Utils.ObjPool<SkinItemController> obj, NotifyViewType notifyViewType) {
        var e = obj.GetElement();
        if (obj==skinPro_objPool) {
            e.transform.SetAsFirstSibling();
        } else {
            e.transform.SetAsLastSibling();
        }
        
        e.BindModel(itemModel);
        itemModel.NotifyChange(notifyViewType);
        pageScrollView.itemList.Add(e.gameObject);
        return e;
    }

    /// <summary>
    /// Sends only an update notification to the row already bound to the model; no pool element is
    /// taken.
    /// </summary>
    void UpdeteProductNumInfo(ItemModel pInfo) {
        //updete productnum only
        pInfo.NotifyChange(NotifyViewType.update);
    }

    void UpdeteProductNumInfo(SkinItemModel pInfo) {
        //updete productnum only
        pInfo.NotifyChange(NotifyViewType.update);
    }

    /// <summary>
    /// Resets the view to the farm tab and reinitialises paging before the counts refresh. Skins
    /// with hasBind false, such as ones acquired after InitUi, get a new row; the others are only
    /// updated. Each skin is then re-sorted, and the emptiness check runs for the farm tab.
    /// </summary>
    public void Show(ShowWarehouseViewMsg msg) {
        UICache.IsShowWarehouse = true;
        base.Show();
        onAgriculturalsuppliesToggled(true);
        pageScrollView.Init();

        farmProductModel.ForEach(x => {
            Debuger.Log("model=" + x.itemId);
            UpdeteProductNumInfo(x);
        });

        propProductModel.ForEach(x => {
            UpdeteProductNumInfo(x);
        });



        skinProductModel.ForEach(x => {
            if (x.hasBind) {
                UpdeteProductNumInfo(x);
            }
            else {

                ShowProduct(x, skinPro_objPool, NotifyViewType.show);
            }


            x.NotifyChange(NotifyViewType.sort);
        }); ;

        warehouseSate = WarehouseSate.farm;
        IsEmpty();
    }

    /// <summary>
    /// Checks only the current tab. If it is empty, the method hides that tab's content, records
    /// the shop tab for the shortcut, opens the empty panel and returns. Otherwise it closes the
    /// empty panel if it was open and shows the current tab's root. The skin tab has no emptiness
    /// check and always reaches the final else branch, which uses index 2.
    /// </summary>
    void IsEmpty() {
        if (!ItemModel.existFarmItem && warehouseSate == WarehouseSate.farm) {
            UnityEngine.Debug.Log("farm");
            wareHoussIsEmptyType = ShopDefaultTab.seed;
            toggleStuffs[0].UIRoot.SetActive(false);
            EmptyControl(true);
            return;
        }
        else if (!ItemModel.existFruitItem && warehouseSate == WarehouseSate.fruit) {
            UnityEngine.Debug.Log("fruit");
            wareHoussIsEmptyType = ShopDefaultTab.seed;
            toggleStuffs[3].UIRoot.SetActive(false);
            EmptyControl(true);
            return;
        }
        else if (!ItemModel.existPropItem && warehouseSate == WarehouseSate.props) {
            UnityEngine.Debug.Log("props");
            wareHoussIsEmptyType = ShopDefaultTab.props;
            toggleStuffs[1].UIRoot.SetActive(false);
            EmptyControl(true);
            return;
        }


        UnityEngine.Debug.Log("other" + ItemModel.existFarmItem + "meiju=" + warehouseSate);
        if (isOpenEmpty) {
            EmptyControl(false);
        }

        if (warehouseSate == WarehouseSate.farm) {
            toggleStuffs[0].UIRoot.SetActive(true);
        }
        else if (warehouseSate == WarehouseSate.fruit)
        {
            toggleStuffs[3].UIRoot.SetActive(true);
        }
        else if (warehouseSate == WarehouseSate.props) {
            toggleStuffs[1].UIRoot.SetActive(true);
        }
        else {
            toggleStuffs[2].UIRoot.SetActive(true);
        }

    }

    /// <summary>
    /// Shows or hides the empty panel and the shop button together and records the state in
    /// isOpenEmpty.
    /// </summary>
    void EmptyControl(bool active) {
        emptyRoot.SetActive(active);
        gotoShopBtn.gameObject.SetActive(active);
        if (active) {
            isOpenEmpty = true;
        }
        else {
            isOpenEmpty = false;
        }
    }

    /// <summary>
    /// Opens the shop on the tab chosen by the last empty check, then closes the warehouse.
    /// </summary>
    private void OnGotoShopClick() {
        CoreFramework.TMessage.Notify(new ShowShopViewMsg() { shopDefaultTab = wareHoussIsEmptyType }, true);
        Hide();
    }

    void ShowFruitView(ShowFruitViewMsg msg) {
        fruitView.InitView(msg.item);
        fruitView.Show();
    }

    /// <summary>
    /// Setting the farm toggle on fires its handler when the value changes. All four scroll areas
    /// go back to their start before the view hides.
    /// </summary>
    public override void Hide() {
        refreshLeftRightBtnRunning = false;
        toggle_Agriculturalsupplies.isOn = true;
        scrolls.ForEach(x => x.horizontalNormalizedPosition = 0);
        UICache.IsShowWarehouse = false;
        base.Hide();
    }

    void Hide(HideWarehouseViewMsg msg) {
        Hide();
    }

    /// <summary>
    /// Built lazily on first use, in farm, prop, skin and fruit order. Each ScrollRect is taken
    /// from the grandparent of its item container.
    /// </summary>
    List<ScrollRect> _scrolls;
    List<ScrollRect> scrolls {
        get {
            if (_scrolls == null) {
                _scrolls = new List<ScrollRect>();
                _scrolls.Add(farmItemParent.parent.parent.GetComponent<ScrollRect>());
                _scrolls.Add(propItemParent.parent.parent.GetComponent<ScrollRect>());
                _scrolls.Add(skinItemParent.parent.parent.GetComponent<ScrollRect>());
                _scrolls.Add(fruitItemParent.parent.parent.GetComponent<ScrollRect>());
            }
            return _scrolls;
        }
    }


    /// <summary>
    /// Null messages are ignored. The list is changed, and paging reinitialised, only when
    /// membership actually changes, so adding twice or removing an absent object does nothing.
    /// </summary>
    void ChangeScrollItemNum(UpdateScrollItemNum msg) {
        if (msg == null) {
            return;
        }

        if (msg.active) {
            if (!pageScrollView.itemList.Contains(msg.obj)) {
                pageScrollView.itemList.Add(msg.obj);
                pageScrollView.Init();
            }
        }
        else {
            if (pageScrollView.itemList.Contains(msg.obj)) {
                pageScrollView.itemList.Remove(msg.obj);
                pageScrollView.Init();
            }
        }



    }

    void FixedUpdate() {

    }

    bool refreshLeftRightBtnRunning = false;
    /// <summary>
    /// Polls every 0.2 seconds with no end condition. When paging is needed, the left button hides
    /// on the first page and the right button on the last; with three pages, page 0 shows only
    /// right and page 2 only left. When paging is not needed, both hide, but only if the left
    /// button was active.
    /// </summary>
    IEnumerator RefreshLeftRightBtn() {
        refreshLeftRightBtnRunning = true;
        while (true) {
            yield return Utils.Yield.GetYieldForSeconds(0.2f);

            if (showPageNavBtns) {
                if (pageScrollView.currPage == 0) {
                    leftBtn.gameObject.SetActive(false);
                }
                else {
                    leftBtn.gameObject.SetActive(true);
                }

                if (pageScrollView.currPage == pageScrollView.pageCount - 1) {
                    rightBtn.gameObject.SetActive(false);
                }
                else {
                    rightBtn.gameObject.SetActive(true);
                }
            }

            else if (leftBtn.gameObject.activeSelf) {
                leftBtn.gameObject.SetActive(false);
                rightBtn.gameObject.SetActive(false);
            }


        }
    }


    /// <summary>
    /// Shows the props red dot when the message reports a positive count and hides it otherwise.
    /// </summary>
    void SetActiveDian(UpdateHouseProMsg msg) {
        if (msg.num > 0) {
            Dian_Props.gameObject.SetActive(true);
        }
        else {
            Dian_Props.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// The divisor that turns 0 to 255 channel values into Unity's 0 to 1 range; for example 73 /
    /// 255 is about 0.286.
    /// </summary>
    float sumColor = 255f;
    /// <summary>
    /// Every registration here has a matching removal in OnDisable; both sides must change
    /// together, or a handler would stay attached after the view is disabled.
    /// </summary>
    protected override void OnEnable() {
        //toggle add listener
        toggle_Agriculturalsupplies.onValueChanged.AddListener(onAgriculturalsuppliesToggled);
        toggle_fruit.onValueChanged.AddListener(onFruitToggled);
        toggle_Props.onValueChanged.AddListener(onPropsToggled);
        toggle_Skin.onValueChanged.AddListener(onSkinToggled);


        //message listener
        this.AddListener<ShowWarehouseViewMsg>(Show);
        this.AddListener<HideWarehouseViewMsg>(Hide);
        this.AddListener<CreateItemViewMsg>(OnCreateItemViewMsg);
        this.AddListener<UpdateScrollItemNum>(ChangeScrollItemNum);
        this.AddListener<ShowFruitViewMsg>(ShowFruitView);
        //button add listener
        AddButtonListener(closeBtn0, Hide);
        AddButtonListener(gotoShopBtn, OnGotoShopClick);
        AddButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        AddButtonListener(rightBtn, pageScrollView.BtnRightGo);
        this.AddListener<UpdateHouseProMsg>(SetActiveDian);
    }

    protected override void OnDisable() {
        //remove toggle listener
        toggle_Agriculturalsupplies.onValueChanged.RemoveListener(onAgriculturalsuppliesToggled);
        toggle_Props.onValueChanged.RemoveListener(onPropsToggled);
        toggle_fruit.onValueChanged.RemoveListener(onFruitToggled);
        toggle_Skin.onValueChanged.RemoveListener(onSkinToggled);

        //message listener
        this.RemoveListener<ShowWarehouseViewMsg>(Show);
        this.RemoveListener<HideWarehouseViewMsg>(Hide);
        this.RemoveListener<CreateItemViewMsg>(OnCreateItemViewMsg);
        this.RemoveListener<ShowFruitViewMsg>(ShowFruitView);
        this.RemoveListener<UpdateHouseProMsg>(SetActiveDian);
        this.RemoveListener<UpdateScrollItemNum>(ChangeScrollItemNum);

        //button remove listener
        RemoveButtonListener(closeBtn0, Hide);
        RemoveButtonListener(gotoShopBtn, OnGotoShopClick);
        RemoveButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        RemoveButtonListener(rightBtn, pageScrollView.BtnRightGo);
    }

    /// <summary>
    /// An active tab gets a white 50-point title with a (4, -4) outline and a visible content root.
    /// An inactive tab gets a dark 46-point title with no outline offset and a hidden root. The
    /// icon animation is chosen by the tab's index in toggleStuffs.
    /// </summary>
    void SetToggleActive(ToggleStuff toggleStuff, bool isActive) {
        toggleStuff.title.color = isActive
            ? Color.white
            : new Color((73 / sumColor), (24 / sumColor), (0 / sumColor), (255) / sumColor);
        toggleStuff.title.GetComponent<Outline>().effectDistance = isActive ? new Vector2(4, -4) : new Vector2(0, 0);
        toggleStuff.UIRoot.SetActive(isActive);
        toggleStuff.title.fontSize = isActive ? (50) : (46);







        if (isActive) {
            if (toggleStuff == toggleStuffs[0]) {
                toggleStuff.icon.GetComponent<uieffectController>().OpenTween();
            }
            else if (toggleStuff == toggleStuffs[1]) {
                toggleStuff.icon.GetComponent<SpriteAnimation>().play();
                toggleStuff.icon.GetComponent<SpriteAnimation>().durationPerFrame = 0.1f;
            }
            else if (toggleStuff == toggleStuffs[2]) {
                toggleStuff.icon.GetComponent<SpriteAnimation>().play();
                toggleStuff.icon.GetComponent<SpriteAnimation>().durationPerFrame = 0.2f;
            }
            else if (toggleStuff == toggleStuffs[3]) {
                toggleStuff.icon.GetComponent<uTools.uTweenRotation>().enabled = true;
            }
        }
        else {
            if (toggleStuff == toggleStuffs[0]) {
                toggleStuff.icon.GetComponent<uieffectController>().CloseTween();
            }
            else if (toggleStuff == toggleStuffs[1]) {
                toggleStuff.icon.GetComponent<SpriteAnimation>().Stop();
            }
            else if (toggleStuff == toggleStuffs[2]) {
                toggleStuff.icon.GetComponent<SpriteAnimation>().Stop();
            }
            else if (toggleStuff == toggleStuffs[3]) {
                toggleStuff.icon.GetComponent<uTools.uTweenRotation>().enabled = false;
            }
        }
    }

    /// <summary>
    /// The visual switch and the warehouseSate update happen for either value of isOn; only the
    /// click sound and the IsEmpty check depend on it. The sound plays only while the view is
    /// shown.
    /// </summary>
    void onAgriculturalsuppliesToggled(bool isOn) {
        if (isShow && isOn) {
            GameTool.playBttonMus();
        }
        SetToggleActive(toggleStuffs[1], false);
        SetToggleActive(toggleStuffs[2], false);
        SetToggleActive(toggleStuffs[3], false);
        SetToggleActive(toggleStuffs[0], true);
        warehouseSate = WarehouseSate.farm;
        if (isOn) {
            IsEmpty();
        }

        Debuger.Log("toggle_Agriculturalsupplies");

    }

    /// <summary>
    /// Same pattern as the farm handler, with index 3 active and the state set to fruit.
    /// </summary>
    void onFruitToggled(bool isOn) {
        if (isShow && isOn) {
            GameTool.playBttonMus();
        }
        SetToggleActive(toggleStuffs[1], false);
        SetToggleActive(toggleStuffs[2], false);
        SetToggleActive(toggleStuffs[0], false);
        SetToggleActive(toggleStuffs[3], true);
        warehouseSate = WarehouseSate.fruit;
        if (isOn) {
            IsEmpty();
        }

        Debuger.Log("toggle_Friut");
    }

    /// <summary>
    /// When the view is shown and the toggle turns on, it also sends a read request to the server
    /// account's bag for the props category, before the click sound.
    /// </summary>
    void onPropsToggled(bool isOn) {
        if (isShow && isOn) {
            Debuger.Log("点击道具toggle");
            KBEngine.Account.baseCall.bags.reqReadTtem("道具");
            GameTool.playBttonMus();
        }
        SetToggleActive(toggleStuffs[0], false);
        SetToggleActive(toggleStuffs[2], false);
        SetToggleActive(toggleStuffs[3], false);
        SetToggleActive(toggleStuffs[1], true);
        warehouseSate = WarehouseSate.props;
        if (isOn) {
            IsEmpty();
        }

        Debuger.Log("toggle_Props");
    }

    /// <summary>
    /// Same pattern with index 2 active. IsEmpty has no skin check, so this tab never shows the
    /// empty panel.
    /// </summary>
    void onSkinToggled(bool isOn) {
        if (isShow && isOn) {
            GameTool.playBttonMus();
        }
        SetToggleActive(toggleStuffs[0], false);
        SetToggleActive(toggleStuffs[1], false);
        SetToggleActive(toggleStuffs[3], false);
        SetToggleActive(toggleStuffs[2], true);
        warehouseSate = WarehouseSate.skin;
        if (isOn) {
            IsEmpty();
        }

        Debuger.Log("toggle_skin");
    }

}

/// <summary>
/// The member order matches the toggleStuffs indices, but the code maps each value to an index with
/// explicit branches rather than by casting.
/// </summary>
public enum WarehouseSate {
    farm,
    props,
    skin,
    fruit
}
