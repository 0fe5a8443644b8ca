/*
 * Runs a five-tab shop panel for coins, seeds, fertilizer, props and skins. Its product cards are
 * pooled ProductController objects bound to shared ProductModel entries. InitUi must run first: it
 * builds the pools, then creates a model and card for each catalog entry whose ID is not in
 * ProductModel.All, and otherwise sends an update to the existing model. Show, reached through
 * ShowShopViewMsg, rechecks time-windowed models against the simulated server time, asks skin
 * models to re-sort, and then selects the requested tab. The tab handlers restyle the headers
 * through SetToggleActive, and purchase replies become toasts.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using System;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// Header visuals for one tab, restyled together by SetToggleActive; the handlers index
/// toggleStuffs as 0 coins, 1 seeds, 2 fertilizer, 3 props and 4 skin.
/// </summary>
[System.Serializable]
public class ToggleStuff
{
    public Image icon;
    public Text title;
    /// <summary>
    /// Active only while its tab is the selected one.
    /// </summary>
    public GameObject UIRoot;
}
public class ShopView : UIViewControllerWithCloseBtn
{
    public Toggle toggle_coins;
    public Toggle toggle_seeds;
    public Toggle toggle_fer;
    public Toggle toggle_props;
    public Toggle toggle_skin;
    public Button SkinBtn;
    public Image SkinImag;
    /// <summary>
    /// Needs at least five entries, because every tab handler indexes 0 to 4 directly.
    /// </summary>
    public ToggleStuff[] toggleStuffs;
    public Transform coinProductParent;
    public Transform seedProductParent;
    public Transform ferProductParent;
    public Transform propsProductParent;
    public Transform skinProductParent;
    /// <summary>
    /// One prefab is shared by all five pools; only the parent transform differs.
    /// </summary>
    public Transform productItemPrefab;
    public ScrollRect scrollRect_coin;
    public ScrollRect scrollRect_skin;
    /// <summary>
    /// These stay null until Init_objPool runs from InitUi, and ShowProduct, Show and the purchase
    /// handler all depend on them.
    /// </summary>
    Utils.ObjPool<ProductController> CoinProD_objPool;
    Utils.ObjPool<ProductController> SeedProD_objPool;
    Utils.ObjPool<ProductController> FerProD_objPool;
    Utils.ObjPool<ProductController> PropsProD_objPool;
    Utils.ObjPool<ProductController> SkinPro_objPool;
    ProductView currentProductView;
    ShopDefaultTab shopDefaultTab;
    /// <summary>
    /// Divisor that turns 0–255 channel values into Unity's 0–1 range; being a float, 73 / sumColor
    /// gives about 0.286 rather than integer 0.
    /// </summary>
    float sumColor = 255;


    protected void Awake()
    {

    }

    /// <summary>
    /// Each pool parents its cards under one tab's content transform, so the pool chosen decides
    /// which tab a card appears in; calling this again replaces the pools.
    /// </summary>
    public void Init_objPool()
    {
        CoinProD_objPool = new Utils.ObjPool<ProductController>(productItemPrefab.gameObject, coinProductParent);
        SeedProD_objPool = new Utils.ObjPool<ProductController>(productItemPrefab.gameObject, seedProductParent);
        FerProD_objPool = new Utils.ObjPool<ProductController>(productItemPrefab.gameObject, ferProductParent);
        PropsProD_objPool = new Utils.ObjPool<ProductController>(productItemPrefab.gameObject, propsProductParent);
        SkinPro_objPool = new Utils.ObjPool<ProductController>(productItemPrefab.gameObject, skinProductParent);
    }

    /// <summary>
    /// Takes a card from the pool and moves it to the end of its parent so it lays out after
    /// existing cards. It binds the model to that card first, then sends the requested
    /// notification, and returns the card.
    /// </summary>
    public ProductController ShowProduct(ProductModel pInfo, Utils.ObjPool<ProductController> obj,NotifyViewType notifyViewType)
    {

        ProductController productController = obj.GetElement();
        productController.transform.SetAsLastSibling();
        productController.BindModel(pInfo);
        pInfo.NotifyChange(notifyViewType);
        return productController;

        
    }

    /// <summary>
    /// Deactivates every direct child of parent, since foreach over a Transform walks its direct
    /// children only.
    /// </summary>
    public void ActiveProduct(Transform parent)
    {

        foreach (Transform c in parent)
        {

            c.gameObject.SetActive(false);

        }

    }

    void SetActiveChild(ShopDefaultTab shopDefaultTab)
    {
        // Skin has no case here, so the skin tab falls to default and nothing changes.
        switch (shopDefaultTab)
        {
            case ShopDefaultTab.coins:
                ActiveProduct(coinProductParent);
                break;
            case ShopDefaultTab.seed:
                ActiveProduct(seedProductParent);
                break;
            case ShopDefaultTab.fer:
                ActiveProduct(ferProductParent);
                break;
            case ShopDefaultTab.props:
                ActiveProduct(propsProductParent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each of these properties queries the catalog again on every read; skinProducts, for example,
    /// is read twice in InitUi.
    /// </summary>
    List<ProductDesc> coinProducts
    {
        get
        {
            return ProductDesc.GetProductInfosByType(ProductType.coinPackage);
        }
    }
    List<ProductDesc> seedProducts
    {
        get
        {
            return ProductDesc.GetProductInfosByType(ProductType.seed);
        }
    }
    List<ProductDesc> ferProducts
    {
        get
        {
            return ProductDesc.GetProductInfosByType(ProductType.fertilizer);
        }
    }
    List<ProductDesc> propsProducts
    {
        get
        {
            return ProductDesc.GetProductInfosByType(ProductType.props);
        }
    }
    List<ProductDesc> skinProducts
    {
        get
        {
            return ProductDesc.GetProductInfosByType(ProductType.skin);
        }
    }

    public override void InitUi()
    {
        Init_objPool();
        // A catalog ID with no existing model gets a new model and a card from the coin pool; an
        // existing model only gets an update notification. The return ends just this lambda call,
        // and ForEach goes on with the next entry.
        coinProducts.ForEach((ProductDesc pInfo) => {
            if (ProductModel.All.Find(model => model.ID == pInfo.ID) == null)
            {
                ProductModel product = new ProductModel(pInfo);
                ShowProduct(product, CoinProD_objPool, NotifyViewType.show);
            }
            else
            {
               
                ProductModel.All.Find(model => model.ID == pInfo.ID).NotifyChange(NotifyViewType.update);
                return;
            }

            ;
        });

        seedProducts.ForEach((ProductDesc pInfo) => {
            if (ProductModel.All.Find(model => model.ID == pInfo.ID) == null)
            {
                ProductModel product = new ProductModel(pInfo);
                ShowProduct(product, SeedProD_objPool, NotifyViewType.show);
            }
            else
            {
                ProductModel.All.Find(model => model.ID == pInfo.ID).NotifyChange(NotifyViewType.update);
                return;
            }

            ;
        });

        ferProducts.ForEach((ProductDesc pInfo) => {
            if (ProductModel.All.Find(model => model.ID == pInfo.ID) == null)
            {
                ProductModel product = new ProductModel(pInfo);
                ShowProduct(product, FerProD_objPool, NotifyViewType.show);
            }
            else
            {
                ProductModel.All.Find(model => model.ID == pInfo.ID).NotifyChange(NotifyViewType.update);
                return;
            }

            ;
        });


        // Props follow the same create-or-update rule through Updatelist.
        Updatelist(propsProducts, PropsProD_objPool);
        Debug.Log("asd:" + ProductModel.All.Count);
        Debug.Log("skinProducts.count=" + skinProducts.Count);
        skinProducts.ForEach((ProductDesc pInfo) =>
        {
            if (ProductModel.All.Find(model => model.ID == pInfo.ID) == null)
            {
                ProductModel product = new ProductModel(pInfo);

                // A new skin gets a card only if limitTime is empty or simServerTime lies strictly
                // between the converted limitTime[0] and limitTime[1]. With a window of 1000 to
                // 2000, time 1500 shows the card, while 2000 exactly does not. Skins outside the
                // window get a model but no card.
                if (product.limitTime.Length < 1 ||
                     (MonoSingleton<GameTimeManager>.Instance.simServerTime < Utils.TimestampToDateTime(product.limitTime[1])  && MonoSingleton<GameTimeManager>.Instance.simServerTime > Utils.TimestampToDateTime(product.limitTime[0])))
                {
                    ShowProduct(product, SkinPro_objPool, NotifyViewType.show);

                }

            }
            else
            {
                ProductModel.All.Find(model => model.ID == pInfo.ID).NotifyChange(NotifyViewType.update);
                return;
            }

           
        });
    }


    /// <summary>
    /// Shared create-or-update loop; the purchase handler also calls it to refresh the skin tab
    /// after a skin is bought.
    /// </summary>
    void Updatelist(List<ProductDesc> list, Utils.ObjPool<ProductController> obj)
    {
        list.ForEach((ProductDesc pInfo) => {
            if (ProductModel.All.Find(model => model.ID == pInfo.ID) == null)
            {
                ProductModel product = new ProductModel(pInfo);
                ShowProduct(product, obj, NotifyViewType.show);
            }
            else
            {
                ProductModel.All.Find(model => model.ID == pInfo.ID).NotifyChange(NotifyViewType.update);
                return;
            }

            ;
        });

    }



    public override void Hide()
    {
        // Resets the coin list to its left edge, so the next open starts at the first card.
        scrollRect_coin.horizontalNormalizedPosition = 0;
        base.Hide();
    }

    /// <summary>
    /// 通过类型获取模型
    /// </summary>
    List<ProductModel> GetSkinProductInfosByType()
    {
        // Keeps only skin models and sorts them by descending order, since y.order - x.order is
        // negative when x is larger; order 5 sorts before order 2.
        List<ProductModel> temp = ProductModel.All.FindAll((ProductModel pInfo) => { return pInfo.productType == ProductType.skin; });
        temp.Sort(delegate (ProductModel x, ProductModel y) {
            return y.order - x.order;
        });
        return temp;
    }

    /// <summary>
    /// Brings the view to the front, refreshes time-windowed models, then shows the view and
    /// selects a tab. With a null message, the coins tab is selected.
    /// </summary>
    public void Show(ShowShopViewMsg msg)
    {
        transform.SetAsLastSibling();
        ProductModel.All.FindAll(model =>
        {
            // A model counts as windowed when either limitTime or activityTime has more than one
            // entry.
            if (model.limitTime.Length > 1 || model.activityTime.Length > 1)
            {
                Debuger.Log("model.itemid=" + model.ItemID);
                return true;
            }
            return false;
        }).ForEach((x) =>
        {
           
            Debuger.Log("x.itemid=" + x.ItemID +
                " Utils.TimestampToDateTime(x.limitTime[0])=" + Utils.TimestampToDateTime(GetTimeInfo(x, 0))
                + " Utils.TimestampToDateTime(x.limitTime[1])=" + Utils.TimestampToDateTime(GetTimeInfo(x, 1))
                + "simServerTime=" + MonoSingleton<GameTimeManager>.Instance.simServerTime
                );
            // GetTimeInfo reads limitTime when it is non-empty and activityTime otherwise. Inside
            // the strict window, a model with no bound card gets one from the skin pool. Every
            // other windowed model, in or out of the window, just gets an update notification.
            if (MonoSingleton<GameTimeManager>.Instance.simServerTime < Utils.TimestampToDateTime(GetTimeInfo(x, 1)) && MonoSingleton<GameTimeManager>.Instance.simServerTime > Utils.TimestampToDateTime(GetTimeInfo(x, 0)))
            {
                Debuger.Log("hasBind" + x.hasBind);
                if (!x.hasBind)
                {
                    ShowProduct(x, SkinPro_objPool, NotifyViewType.show);
                }
                else
                {
                    x.NotifyChange(NotifyViewType.update);
                }
            }
            else
            {
                x.NotifyChange(NotifyViewType.update);
            }
                
        });

        // Sends a sort notification to each skin model in descending order, as built by
        // GetSkinProductInfosByType.
        GetSkinProductInfosByType().ForEach((model) => { model.NotifyChange(NotifyViewType.sort); });

        // When the cached friend-toggle flag is set, a hide message is broadcast to the friend
        // list.
        if (UICache.IsFriendToggle)
        {
            TMessage.Notify<HideFriendListViewMsg>(null);
        }

        // Setting isOn fires a toggle's handler only when its value actually changes. Each handler
        // also styles its own tab as active whatever isOn is, so a deselected toggle firing with
        // false restyles its tab. The explicit handler call at the end therefore leaves the
        // requested tab styled, even when its toggle was already on.
        if (msg == null)
        {
            Show();
            toggle_coins.isOn = true;
            toggle_seeds.isOn = false;
            toggle_fer.isOn = false;
            toggle_props.isOn = false;
            toggle_skin.isOn = false;
            onCoinsToggled(true);
        }
        else
        {
            Show();
            // If shopDefaultTab matches none of these branches, the view is shown but no toggle or
            // header is changed.
            if (msg != null && msg.shopDefaultTab == ShopDefaultTab.coins)
            {
                toggle_coins.isOn = true;
                toggle_seeds.isOn = false;
                toggle_fer.isOn = false;
                toggle_props.isOn = false;
                toggle_skin.isOn = false;
                onCoinsToggled(true);
            }
            else if (msg.shopDefaultTab == ShopDefaultTab.seed)
            {
                toggle_seeds.isOn = true;
                toggle_coins.isOn = false;
                toggle_fer.isOn = false;
                toggle_props.isOn = false;
                toggle_skin.isOn = false;
                onSeedsToggled(true);
            }
            else if (msg.shopDefaultTab == ShopDefaultTab.fer)
            {
                toggle_fer.isOn = true;
                toggle_coins.isOn = false;
                toggle_seeds.isOn = false;
                toggle_props.isOn = false;
                toggle_skin.isOn = false;
                onFerToggled(true);
            }
            else if (msg.shopDefaultTab == ShopDefaultTab.props)
            {
                toggle_props.isOn = true;
                toggle_coins.isOn = false;
                toggle_seeds.isOn = false;
                toggle_fer.isOn = false;
                toggle_skin.isOn = false;
                onPropsToggled(true);
            }
            else if (msg.shopDefaultTab == ShopDefaultTab.skin)
            {
                toggle_props.isOn = false;
                toggle_coins.isOn = false;
                toggle_seeds.isOn = false;
                toggle_fer.isOn = false;
                toggle_skin.isOn = true;
                onSkinToggled(true);
            }

        }



    }

    /// <summary>
    /// Picks a window bound by index, 0 for start and 1 for end. For example, an empty limitTime
    /// with activityTime [a, b] and index 1 returns b.
    /// </summary>
    int GetTimeInfo(ProductModel model, int index)
    {

        if (model.limitTime.Length == 0)
            return model.activityTime[index];
        else
            return model.limitTime[index];
    }

    void OnBuyProductSuccessRespMsg(BuyProductSuccessRespMsg msg)
    {
        // Replies that arrive while the shop is hidden are ignored.
        if (!isShow)
            return;
        Debuger.Log("BuyProductSuccessRespMsg");
        // Only an exact match with the success string counts; any other ret value shows the single
        // failure toast in the else branch.
        if (msg.ret == "成功")
        {
            UserInfo instance = UserInfo.instance;
            // The item type is looked up from buyType, and each branch calls GetItemDescByItemId
            // again. Buying a skin also re-runs Updatelist over the skin catalog.
            if (ItemDesc.GetItemDescByItemId(msg.buyType).ItemType == "皮肤")
            {
                UIViewSingleton<ToastManager>.Instance.Show("购买成功, 请到仓库中使用", TOAST_TYPE.landscape);
                Updatelist(ProductDesc.GetProductInfosByType(ProductType.skin), SkinPro_objPool);
            }
            else if (ItemDesc.GetItemDescByItemId(msg.buyType).ItemType == "种子")
            {
                // The count shown comes from UICache.buyProductNumber rather than from the
                // message.
                UIViewSingleton<ToastManager>.Instance.ShowFormat("购买成功, 获得{0}个{1}", UICache.buyProductNumber, ItemDesc.GetItemDescByItemId(msg.buyType).ItemName);
            }
            else if (ItemDesc.GetItemDescByItemId(msg.buyType).ItemType == "化肥")
            {
                UIViewSingleton<ToastManager>.Instance.ShowFormat("购买成功, 获得{0}包{1}", UICache.buyProductNumber, ItemDesc.GetItemDescByItemId(msg.buyType).ItemName);
            }
            else if (ItemDesc.GetItemDescByItemId(msg.buyType).ItemType == "管家")
            {
                UIViewSingleton<ToastManager>.Instance.Show("雇佣管家成功", TOAST_TYPE.landscape);
            }
            else
            {
                // For items that match none of the type strings, only buyType 1 and 6001 produce a
                // toast; any other id shows nothing.
                switch (msg.buyType)
                {
                    case 1:
                        UIViewSingleton<ToastManager>.Instance.ShowFormat("兑换成功, 获得{0}游戏币", UICache.buyProductNumber);
                        Debuger.Log("最新金币数目" + UserInfo.instance.coins);
                        break;
                    case 6001:
                        UIViewSingleton<ToastManager>.Instance.ShowFormat("购买成功, 获得{0}条凤凰链", UICache.buyProductNumber);
                        break;
                }
            }

        }
        else
        {
            UIViewSingleton<ToastManager>.Instance.Show("游戏币不足，请及时兑换", TOAST_TYPE.landscape);
        }
    }

    void onCoinsToggled(bool isOn)
    {

        // Each handler marks its own header active and the other four inactive, whatever isOn is.
        SetToggleActive(toggleStuffs[0], true);
        SetToggleActive(toggleStuffs[1], false);
        SetToggleActive(toggleStuffs[2], false);
        SetToggleActive(toggleStuffs[3], false);
        SetToggleActive(toggleStuffs[4], false);
        // Only the coins and skin handlers reset their scroll position to the start.
        scrollRect_coin.horizontalNormalizedPosition = 0;
        if (isOn)
        {
            // The button sound plays only for a toggle turning on while the view is shown, so
            // switching tabs from code while hidden is silent.
            if (isShow)
                GameTool.playBttonMus();
        }
    }
    void onSeedsToggled(bool isOn)
    {

        SetToggleActive(toggleStuffs[0], false);
        SetToggleActive(toggleStuffs[1], true);
        SetToggleActive(toggleStuffs[2], false);
        SetToggleActive(toggleStuffs[3], false);
        SetToggleActive(toggleStuffs[4], false);
        if (isOn)
        {
            if (isShow)
                GameTool.playBttonMus();
        }
    }
    void onFerToggled(bool isOn)
    {

        SetToggleActive(toggleStuffs[0], false);
        SetToggleActive(toggleStuffs[1], false);
        SetToggleActive(toggleStuffs[2], true);
        SetToggleActive(toggleStuffs[3], false);
        SetToggleActive(toggleStuffs[4], false);
        if (isOn)
        {
            if (isShow)
                GameTool.playBttonMus();
        }
    }
    void onPropsToggled(bool isOn)
    {

        SetToggleActive(toggleStuffs[0], false);
        SetToggleActive(toggleStuffs[1], false);
        SetToggleActive(toggleStuffs[2], false);
        SetToggleActive(toggleStuffs[3], true);
        SetToggleActive(toggleStuffs[4], false);
        if (isOn)
        {
            if (isShow)
                GameTool.playBttonMus();
        }
    }
    void onSkinToggled(bool isOn)
    {

        SetToggleActive(toggleStuffs[0], false);
        SetToggleActive(toggleStuffs[1], false);
        SetToggleActive(toggleStuffs[2], false);
        SetToggleActive(toggleStuffs[3], false);
        SetToggleActive(toggleStuffs[4], true);
        scrollRect_skin.horizontalNormalizedPosition = 0;
        if (isOn)
        {
            if (isShow)
                GameTool.playBttonMus();
        }
    }
    /// <summary>
    /// The active style is a white title with outline offset (3, -3) at font size 50. The inactive
    /// style is a title colored (73, 24, 0) over 255, about (0.286, 0.094, 0, 1), with no outline
    /// offset at size 46. Only active headers show their UIRoot.
    /// </summary>
    void SetToggleActive(ToggleStuff toggleStuff, bool isActive)
    {
        
        toggleStuff.icon.color = isActive ? Color.white : new Color(1, 1, 1, 1);
        toggleStuff.title.color = isActive ? Color.white : new Color(73 / sumColor, 24 / sumColor, 0 / sumColor, 255 / sumColor);
        toggleStuff.title.GetComponent<Outline>().effectDistance = isActive ? new Vector2(3, -3) : new Vector2(0, 0);
        toggleStuff.UIRoot.SetActive(isActive);

        toggleStuff.title.fontSize = isActive ? 50 : 46;
        // Each header icon needs a SpriteAnimation component. The coins and skin icons play at 0.2
        // s per frame, the other three at 0.1 s, and inactive icons are stopped.
        if (isActive)
        {
            if (toggleStuff == toggleStuffs[0])
            {
                toggleStuffs[0].icon.GetComponent<SpriteAnimation>().play();
                toggleStuffs[0].icon.GetComponent<SpriteAnimation>().durationPerFrame = 0.2f;
            }

            else if (toggleStuff == toggleStuffs[1])
            {
                toggleStuffs[1].icon.GetComponent<SpriteAnimation>().play();
                toggleStuffs[1].icon.GetComponent<SpriteAnimation>().durationPerFrame = 0.1f;
            }

            else if (toggleStuff == toggleStuffs[2])
            {
                toggleStuffs[2].icon.GetComponent<SpriteAnimation>().play();
                toggleStuffs[2].icon.GetComponent<SpriteAnimation>().durationPerFrame = 0.1f;
            }

            else if (toggleStuff == toggleStuffs[3])
            {
                toggleStuffs[3].icon.GetComponent<SpriteAnimation>().play();
                toggleStuffs[3].icon.GetComponent<SpriteAnimation>().durationPerFrame = 0.1f;
            }

            else if (toggleStuff == toggleStuffs[4])
            {
                toggleStuffs[4].icon.GetComponent<SpriteAnimation>().play();
                toggleStuffs[4].icon.GetComponent<SpriteAnimation>().durationPerFrame = 0.2f;
            }
        }
        else
        {
            if (toggleStuff == toggleStuffs[0])
            {
                toggleStuffs[0].icon.GetComponent<SpriteAnimation>().Stop();
            }

            else if (toggleStuff == toggleStuffs[1])
            {
                toggleStuffs[1].icon.GetComponent<SpriteAnimation>().Stop();
            }

            else if (toggleStuff == toggleStuffs[2])
            {
                toggleStuffs[2].icon.GetComponent<SpriteAnimation>().Stop();
            }

            else if (toggleStuff == toggleStuffs[3])
            {
                toggleStuffs[3].icon.GetComponent<SpriteAnimation>().Stop();
            }

            else if (toggleStuff == toggleStuffs[4])
            {
                toggleStuffs[4].icon.GetComponent<SpriteAnimation>().Stop();
            }
        }

    }
    /// <summary>
    /// Handles HideBindAccountViewMsg by hiding through the base class, which skips the coin scroll
    /// reset done in the Hide override.
    /// </summary>
    void Hide(HideBindAccountViewMsg msg)
    {
        base.Hide();
    }

    /// <summary>
    /// Closes the skin preview that OpenSprite opened.
    /// </summary>
    void SkinOnclick()
    {
        SkinBtn.gameObject.SetActive(false);
    }

    void OpenSprite(ShowShopSkinSpriteMsg msg)
    {
        Debug.Log("OpenSprite");
        SkinBtn.gameObject.SetActive(true);
        // The preview image comes from ResMgr using the sprite name carried in the message.
        SkinImag.sprite = MonoSingleton<ResMgr>.Instance.GetBGSprite(msg.spriteName);
    }
    /// <summary>
    /// OnEnable and OnDisable add and remove the same listener sets. A disabled view therefore
    /// receives no toggle, button or message callbacks, and enabling it again does not
    /// double-subscribe.
    /// </summary>
    protected override void OnEnable()
    {

        base.OnEnable();
        toggle_coins.onValueChanged.AddListener(onCoinsToggled);
        toggle_seeds.onValueChanged.AddListener(onSeedsToggled);
        toggle_fer.onValueChanged.AddListener(onFerToggled);
        toggle_props.onValueChanged.AddListener(onPropsToggled);
        toggle_skin.onValueChanged.AddListener(onSkinToggled);
        SkinBtn.onClick.AddListener(SkinOnclick);

        AddListener<ShowShopViewMsg>(Show);
        AddListener<BuyProductSuccessRespMsg>(OnBuyProductSuccessRespMsg);
        AddListener<HideBindAccountViewMsg>(Hide);
        AddListener<ShowShopSkinSpriteMsg>(OpenSprite);


    }
    protected override void OnDisable()
    {
        base.OnDisable();
        toggle_coins.onValueChanged.RemoveListener(onCoinsToggled);
        toggle_seeds.onValueChanged.RemoveListener(onSeedsToggled);
        toggle_fer.onValueChanged.RemoveListener(onFerToggled);
        toggle_props.onValueChanged.RemoveListener(onPropsToggled);
        toggle_skin.onValueChanged.RemoveListener(onSkinToggled);
        SkinBtn.onClick.RemoveListener(SkinOnclick);

        RemoveListener<ShowShopViewMsg>(Show);
        RemoveListener<BuyProductSuccessRespMsg>(OnBuyProductSuccessRespMsg);
        RemoveListener<HideBindAccountViewMsg>(Hide);
        RemoveListener<ShowShopSkinSpriteMsg>(OpenSprite);
    }
}
