/*
 * Shows one product in the feed shop: its name, the amount held, its description, its price and
 * the icon of its currency. The held amount is refreshed on update. The buy button checks a 9999
 * cap on the amount held and, for coin and diamond prices, the player's balance. If either check
 * fails, a toast appears and another view is opened. Otherwise the product goes to the buy dialog.
 */
using UnityEngine;
using CoreFramework;
using UnityEngine.UI;

public class Feed_shopItem : UIView
{
    public Text txt_name;       //商品名字
    public Text txt_num;        //持有数量
    public Text txt_info;       //介绍
    public Text txt_piceNum;    //金额

    public Image img_icon;      //商品图像
    public Image img_piceIcon;  //支付类型图片

    public Button btn_pay;      //购买按钮

    public ProductModel productModel;

    public override void UpdateView(Model model, NotifyViewType type)
    {
        productModel = (ProductModel)model;
        if (type == NotifyViewType.show)
        {
            showModel();

        }
        else if (type == NotifyViewType.update)
        {
            UpdeteModel();
        }
    }

    void showModel()
    {
        txt_name.text = productModel.Name;
        txt_num.text = $"目前拥有数量：{ItemModel.ItemIdToItemModle(productModel.ItemID).num}";
        txt_info.text = productModel.Desc;
        SetLabel(txt_piceNum,productModel.Value.ToString());
        // Price type 1 uses the icon of item 1 and price type 2 the icon of item 2. Any other
        // price type leaves the currency icon as it was.
        if (productModel.priceType == 1)
        {
            SetSprite(img_piceIcon, GameService.data.itemDescList.Find(x => x.ID == 1).ItemIconRes);
        }
        else if(productModel.priceType == 2)
        {
            SetSprite(img_piceIcon, GameService.data.itemDescList.Find(x => x.ID == 2).ItemIconRes);
        }

        SetSprite(img_icon, productModel.Icon);
    }

    void UpdeteModel()
    {
        txt_num.text = $"目前拥有数量：{ItemModel.ItemIdToItemModle(productModel.ItemID).num}";
    }

    /// <summary>
    /// Builds the purchase confirmation text with the amount and currency in a colored tag,
    /// followed by a line break and the product name. For example, 5 with price type 2 gives
    /// "5个钻石".
    /// </summary>
    public string ConverSionSkin(float dimNum,string name)
    {
        return string.Format("确定花费 <color=#FF4B14>{0}个{1}</color> 购买一包\r\n{2}吗？", dimNum, GetPriceTypeInfo(), name);
    }

    /// <summary>
    /// 金额货币类型：1 金币 2 钻石 3 开元通宝 4 E币
    /// </summary>
    /// <returns></returns>
    string GetPriceTypeInfo()
    {
        // Any price type outside 1 to 4 gives an empty currency name.
        switch (productModel.priceType)
        {
            case 1:
                return "金币";
            case 2:
                return "钻石";
            case 3:
                return "开元通宝";
            case 4:
                return "E币";
            default:
                return string.Empty;
        }
    }

    void BtnPayClick()
    {
        // Stops a purchase once the player holds 9999 or more of the product's item.
        if (ItemModel.ItemIdToItemModle(productModel.ItemID).num >= 9999)
        {
            UIViewSingleton<ToastManager>.Instance.ShowFormat("已达到购买上限");
            return;
        }
        if (productModel.priceType == 1)
        {
            if (UserInfo.instance.coins < productModel.Value)
            {
                UIViewSingleton<ToastManager>.Instance.ShowFormat("游戏币不足，请及时兑换");
                // The coin shop is opened through Invoke with zero delay, so it is scheduled
                // instead of called directly.
                Invoke("GotoShopView", 0f);

                return;
            }
        }
        else if(productModel.priceType == 2)
        {
            if (UserInfo.instance.diamonds < productModel.Value)
            {
                UIViewSingleton<ToastManager>.Instance.ShowFormat("钻石不足，请及时充值");
                // When there are not enough diamonds, ShowBuyEggViewMsg is sent through
                // GotoDimView.
                Invoke("GotoDimView", 0f);

                return;
            }
        }
        // Price types other than 1 and 2 skip the balance check and go straight to the buy dialog.
        TMessage.Notify(new ShowBuySeedTankViewMsg() { info = productModel });
    }

    void GotoDimView()
    {
        TMessage.Notify<ShowBuyEggViewMsg>();
    }

    void GotoShopView()
    {
        TMessage.Notify<ShowShopViewMsg>();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(btn_pay, BtnPayClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(btn_pay, BtnPayClick);
    }
}
