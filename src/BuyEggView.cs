/*
 * Builds and shows the purchase list for diamond-type products. InitUi makes sure a BuyEggModel
 * exists for each such product description. It then takes one pooled BuyEggController for each
 * model in BuyEggModel.All, binds it and tells the model to show. A first-purchase badge is shown
 * from BuyEggModel.IsfristBuy and hidden once an UpdateBuyViewMsg arrives. The view opens on
 * ShowBuyEggViewMsg and closes on HideBindAccountViewMsg or the back button.
 */
using System;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

public class BuyEggView : UIViewController
{
    public Button BackBtn;

    public GameObject BuyEggItem;
    public Transform ItemRoot;

    public Transform FirstLogo;
    Utils.ObjPool<BuyEggController> egg_objpool;
    protected void Awake()
    {
    }

    System.Collections.Generic.List<ProductDesc> GetProductInfosByType()
    {
        // Keeps only the product descriptions whose productType is diamond.
        return GameService.data.productDescList.FindAll(pInfo => { if (pInfo.productType == ProductType.diamond) { return true; } else return false; });
    }
    void InitBuyEggModel()
    {
        this.GetProductInfosByType().ForEach(info =>
        {
            // A model is constructed only when BuyEggModel.All has none with this product ID.
            if (BuyEggModel.All.Find(model => model.ID == info.ID) == null)
            {
                BuyEggModel buyeggmodel = new BuyEggModel(info.ID, info.ItemID, info.Icon, (ulong)info.Num, (ulong)info.priceValue, info.priceType);
            }

        });

    }
    public override void InitUi()
    {
        egg_objpool = new Utils.ObjPool<BuyEggController>(BuyEggItem, ItemRoot);

        this.InitBuyEggModel();

        var buyeggmodels = BuyEggModel.All;
        if (BuyEggModel.IsfristBuy)
        {
            FirstLogo.gameObject.SetActive(true);
        }
        else { FirstLogo.gameObject.SetActive(false); }
        Debuger.Log("buyeggmodels.count=" + buyeggmodels.Count);
        buyeggmodels.ForEach(model =>
        {
            BuyEggController controller = egg_objpool.GetElement(false);
            // Moving each element to the end keeps the on-screen order equal to the order of
            // BuyEggModel.All.
            controller.transform.SetAsLastSibling();
            controller.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });

    }

    public void Show(ShowBuyEggViewMsg msg)
    {
        // Brings the view in front of its siblings before showing it.
        transform.SetAsLastSibling();
        base.Show();
    }

    private void UpdateBuyView(UpdateBuyViewMsg msg)
    {
        // Any later UpdateBuyViewMsg hides the badge; only InitUi sets it from IsfristBuy again.
        if (FirstLogo.gameObject.activeSelf)
        {
            FirstLogo.gameObject.SetActive(false);
        }
    }
    private void BackBtnClick()
    {
        Hide();
    }

    private void Hide(HideBindAccountViewMsg msg)
    {
        Hide();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        this.AddListener<ShowBuyEggViewMsg>(Show);
        AddButtonListener(BackBtn, BackBtnClick);

        this.AddListener<UpdateBuyViewMsg>(UpdateBuyView);

        this.AddListener<HideBindAccountViewMsg>(Hide);

    }
    protected override void OnDisable()
    {
        base.OnDisable();
        this.RemoveListener<ShowBuyEggViewMsg>(Show);
        RemoveButtonListener(BackBtn, BackBtnClick);

        this.RemoveListener<UpdateBuyViewMsg>(UpdateBuyView);

        this.RemoveListener<HideBindAccountViewMsg>(Hide);
    }

}
