/*
 * Fills a shop list with fodder products through an object pool and reacts to purchase results.
 * InitUi creates the pool on first use. For each fodder product description not already in
 * ProductModel.All, it creates a ProductModel, binds it to a pooled FeetPet_shopController and
 * tells the model to show. While the view is shown, a successful fodder purchase toasts the amount
 * bought, and every successful purchase refreshes the matching model. A failed purchase toasts a
 * currency-shortage message.
 */
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

public class FeedPet_shopView : UIViewControllerWithCloseBtn
{
    public Toggle toggle_fodder;

    System.Collections.Generic.List<ProductDesc> FodderProducts
    {
        // Recomputed from the product descriptions on every access.
        get { return ProductDesc.GetProductInfosByType(ProductType.fodder, false); }
    }
    System.Collections.Generic.List<ProductDesc> PropsProducts
    {
        get { return ProductDesc.GetProductInfosByType(ProductType.feedProps, false); }
    }

    public GameObject fodder_Prefab;
    public Transform fodder_Parent;
    Utils.ObjPool<FeetPet_shopController> Siliao_objPool;

    public void Init_objPool()
    {
        // Created only once, so repeated InitUi calls reuse the same pool.
        if (Siliao_objPool == null)
        {
            Siliao_objPool = new Utils.ObjPool<FeetPet_shopController>(fodder_Prefab, fodder_Parent);
        }
    }
    /// <summary>
    /// 这个函数用于初始化ui界面
    /// </summary>
    public override void InitUi()
    {
        base.InitUi();

        Init_objPool();

        this.InitModel();
    }

    void InitModel()
    {
        this.FodderProducts.ForEach(info =>
        {
            // Products already modelled are skipped, so their controllers are not bound a second
            // time.
            if (!ProductModel.All.Exists(x => x.ID == info.ID))
            {
                ProductModel model = new ProductModel(info);

                FeetPet_shopController controller = Siliao_objPool.GetElement(false);
                controller.BindModel(model);
                model.NotifyChange(NotifyViewType.show);
            }
        });
    }
    public void Show(ShowFeedPetShopViewMsg msg)
    {
        Show();
    }

    void OnBuyProductSuccessRespMsg(BuyProductSuccessRespMsg msg)
    {
        if (!isShow)
            return;
        // Success is recognised by comparing ret against a fixed string; on failure, buyType 2011
        // selects the game-coin message and any other value the diamond message.
        if (msg.ret == "成功")
        {
            if (ItemDesc.GetItemDescByItemId(msg.buyType).ItemType == "饲料")
            {
                UIViewSingleton<ToastManager>.Instance.ShowFormat("购买成功, 获得{0}包{1}", UICache.buyProductNumber, ItemDesc.GetItemDescByItemId(msg.buyType).ItemName);
            }
            // Refreshes the model for the bought item whether or not the toast was shown.
            ProductModel.All.Find(model => model.ItemID == msg.buyType).NotifyChange(NotifyViewType.update);
        }

        else if (msg.buyType == 2011) { UIViewSingleton<ToastManager>.Instance.Show("游戏币不足，请及时兑换", TOAST_TYPE.landscape, false); }
        else { UIViewSingleton<ToastManager>.Instance.Show("钻石不足，请及时充值", TOAST_TYPE.landscape, false); }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowFeedPetShopViewMsg>(Show);
        AddListener<BuyProductSuccessRespMsg>(OnBuyProductSuccessRespMsg);

    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowFeedPetShopViewMsg>(Show);
        RemoveListener<BuyProductSuccessRespMsg>(OnBuyProductSuccessRespMsg);
    }
}
