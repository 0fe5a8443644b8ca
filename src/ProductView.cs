/*
 * Shows one shop product card and runs its purchase flow. UpdateView stores the ProductModel; on
 * show it draws the icon, name, price and currency, shows the activity or limited-time price for
 * skins, and lights decorative stars chosen by product ID. Update checks the time windows every
 * frame: it removes a card whose limited window has passed and reverts the skin price when its
 * activity window ends. A buy click first loads the player's balance and owned count for the
 * product type, then either opens a purchase dialog by message or asks for confirmation and sends
 * a buy request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using CoreFramework;
using UnityEngine.Events;
using KBEngine;

public class ProductView : UIViewController
{
    #region 图片

    /// <summary>
    /// 商品图片
    /// </summary>
    public Image icon;
    /// <summary>
    /// 金币钻石图片
    /// </summary>
    public Image priceIcon;
    /// <summary>
    /// 活动图标
    /// </summary>
    public Image ActivityIcon;
    /// <summary>
    /// 已拥有图标
    /// </summary>
    public Image skinIshave;
    /// <summary>
    /// 放大镜图标
    /// </summary>
    public Image Zoom;
    #endregion

    #region 文本

    /// <summary>
    /// 商品文本
    /// </summary>
    public Text productText;
    /// <summary>
    /// 价格文本
    /// </summary>
    public Text priceText;
    /// <summary>
    /// 单价
    /// </summary>
    public Text saleUnitText;
    /// <summary>
    /// 兑换或者购买
    /// </summary>
    public Text buyWayText;
    /// <summary>
    /// 活动价格
    /// </summary>
    public Text ActivityPriceTxt;
    /// <summary>
    /// 活动时间
    /// </summary>
    public Text ActivityTimeTxt;

    public Text ActivityUnitText;
    #endregion
    /// <summary>
    /// Cap on the owned count. Buying seeds, fertilizer or props is refused once wireHouseSeedCount
    /// reaches this value.
    /// </summary>
    int maxCount = 9999;
    /// <summary>
    /// 买按钮
    /// </summary>
    public Button buyBtn;
    /// <summary>
    /// 买皮肤
    /// </summary>
    public Button skinBtn;
    public Button buyBtn1;
    public GameObject SkinObj, SkinTimeBg;

    public Transform[] stars;
    public ProductModel productModel;

    /// <summary>
    /// Set by GetUserWareHoseMoneyInfo before each buy check. It holds the owned count of the
    /// product's item for props and default types, but the coin balance cast to int for coin
    /// packages and skins.
    /// </summary>
    int wireHouseSeedCount;
    /// <summary>
    /// Balance the price is compared against. For default types it is coins when priceType is 1 and
    /// diamonds otherwise; it is diamonds for coin packages, skins and props.
    /// </summary>
    double moneyNum;
    /// <summary>
    /// Price charged for a skin. It starts at Value, becomes activityValue while the activity
    /// window is open, and returns to Value when the window closes.
    /// </summary>
    double practical;
    /// <summary>
    /// Gates the activity-window branch of Update, which runs only while this is false.
    /// </summary>
    bool IsUpdate;

    /// <summary>
    /// Each read calls GetAll again, so repeated reads in one method each fetch the list anew.
    /// </summary>
    private List<ItemModel> _itemInfos
    {
        get
        {
            return GetAll<ItemModel>();
        }
    }
    /// <summary>
    /// Maps sprite names to icon indexes; GetIconSpriteNameByIconIndex reads it in reverse. Index
    /// 10 has no member.
    /// </summary>
    public enum SpriteNameToProductIconIndex
    {
        icon_coins01 = 1,
        icon_coins02 = 2,
        icon_coins03 = 3,
        icon_coins04 = 4,
        icon_coins05 = 5,
        icon_coins06 = 6,
        icon_seed_double = 7,
        icon_chemical_fertilizer02 = 8,
        icon_chemical_fertilizer01 = 9,


        Frame_fhl = 11,

    }
    /// <summary>
    /// Show draws the card and its stars. Update only recomputes the skin activity state. Sort
    /// moves the card after its siblings and then does the same as update.
    /// </summary>
    public override void UpdateView(Model pInfo, NotifyViewType type)
    {
        productModel = (ProductModel)pInfo;

        if (type == NotifyViewType.show)
        {
            ShowModel();
            AddStar();
        }
        else if (type == NotifyViewType.update)
        {
            UpdateModel();
        }
        else if (type == NotifyViewType.sort)
        {
            SortModel();
        }
    }

    private void ShowModel()
    {

        SetSprite(icon, productModel.Icon);
        SetLabel(productText, productModel.Name);
        SetLabel(saleUnitText, "单价");
        SetLabel(priceText, productModel.Value.ToString());
        // Base price. The skin activity branch may replace it later.
        practical = productModel.Value;


        if (productModel.productType == ProductType.coinPackage
            || productModel.productType == ProductType.skin
            || productModel.productType == ProductType.props)
        {
            // Coin packages, skins and props show the currency icon of the item description with
            // ID 2. Find returns null when no entry matches, so that entry must exist.
            SetSprite(priceIcon, GameService.data.itemDescList.Find(x => x.ID == 2).ItemIconRes);
            if (productModel.Type == "皮肤")

            {
                SetLabel(productText, productModel.Name.Substring(0, productModel.Name.Length - 2));
                SetLabel(saleUnitText, "现价");
                skinBtn.interactable = true;
                Zoom.gameObject.SetActive(true);

                Vector3 temp = icon.transform.localPosition;

                // Moves the icon 20 units up from its current position, so every call shifts it
                // again.
                icon.transform.localPosition = new Vector3(temp.x, temp.y + 20, temp.z);// 图片偏移
                IsActivety();
            }
        }
        else if (productModel.productType == ProductType.fertilizer || productModel.productType == ProductType.seed)
        {
            // Seeds and fertilizer use the icon of the item whose ID equals priceType. Except for
            // item 1003, the icon is moved 2 left and 2 up and resized to 68 by 68.
            SetSprite(priceIcon, GameService.data.itemDescList.Find(x => x.ID == productModel.priceType).ItemIconRes);
            if (productModel.itemDesc.ID != 1003)
            {
                priceIcon.rectTransform.anchoredPosition = new Vector2(priceIcon.rectTransform.anchoredPosition.x - 2, priceIcon.rectTransform.anchoredPosition.y + 2);
                priceIcon.rectTransform.sizeDelta = new Vector2(68, 68);
            }
        }
        else
        {
            SetSprite(priceIcon, GameTool.GetPayTypeSpriteNameByPayTypeIndex(productModel.priceType));
        }
        ConversionOrBuy();
    }

    /// <summary>
    /// Turns on a fixed star pattern for product IDs 9 to 14 and adjusts tween delays or positions
    /// for some of them. Any other ID leaves the stars as they are.
    /// </summary>
    void AddStar()
    {
        switch (productModel.ID)
        {
            case 9:
                ChangeStarActive(1, 2, 3);
                stars[0].GetComponent<uTools.uTweenScale>().delay = 1.3f;
                break;
            case 10:
                ChangeStarActive(2, 3, 4);
                break;
            case 11:
                ChangeStarActive(1, 4, 5);
                stars[0].GetComponent<uTools.uTweenScale>().delay = 4.3f;
                break;
            case 12:
                ChangeStarActive(1, 2, 3);
                stars[1].GetComponent<uTools.uTweenScale>().delay = 2.3f;
                break;
            case 13:
                ChangeStarActive(3, 6);
                break;
            case 14:
                ChangeStarActive(1, 2, 4, 5);
                stars[1].GetComponent<uTools.uTweenScale>().delay = 4.3f;
                // Lowers the first star by 30 and puts the second star at a fixed position.
                stars[0].rectTransform().localPosition = new Vector3(stars[0].rectTransform().localPosition.x,
                    stars[0].rectTransform().localPosition.y - 30, stars[0].rectTransform().localPosition.z);
                stars[1].rectTransform().localPosition = new Vector3(-106.7f,
                    -48.3f, stars[1].rectTransform().localPosition.z);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides every star, then shows the listed ones. Indexes are 1-based, so ChangeStarActive(3, 6)
    /// shows stars[2] and stars[5]. An index above stars.Length throws.
    /// </summary>
    void ChangeStarActive(params int[] indexs)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
        for (int i = 0; i < indexs.Length; i++)
        {
            stars[indexs[i] - 1].SetActive(true);
        }
    }

    private void UpdateModel()
    {
        
        if (productModel.Type == "皮肤") { IsActivety(); }
    }
    /// <summary>
    /// Runs every frame. A limited window, when it has at least two entries, takes priority:
    /// outside it the card unbinds its controller and destroys itself. Otherwise, while IsUpdate is
    /// false and an activity window is set, leaving that window hides the activity decoration and
    /// restores practical to Value. Both bounds are exclusive, so the server time must lie strictly
    /// between start and end.
    /// </summary>
    void Update()
    {
        if (this.gameObject.activeInHierarchy && productModel.limitTime.Length > 1)
        {

            if (MonoSingleton<GameTimeManager>.Instance.simServerTime < Utils.TimestampToDateTime(productModel.limitTime[1])
           && MonoSingleton<GameTimeManager>.Instance.simServerTime > Utils.TimestampToDateTime(productModel.limitTime[0]))
            {
            }
            else
            {
                this.ControllerInstance<ProductController>().UnBindModel();
                Destroy(this.gameObject);
            }
        }
        else if (!IsUpdate && this.gameObject.activeInHierarchy && productModel.activityTime.Length > 1)
        {

            if (MonoSingleton<GameTimeManager>.Instance.simServerTime < Utils.TimestampToDateTime(productModel.activityTime[1])
           && MonoSingleton<GameTimeManager>.Instance.simServerTime > Utils.TimestampToDateTime(productModel.activityTime[0]))
            {
            }
            else
            {
                SkinObj.SetActive(false);
                SkinTimeBg.SetActive(false);
                practical = productModel.Value;
            }
        }
    }
    private void SortModel()
    {
        this.transform.SetAsLastSibling();
        UpdateModel();
    }

    /// <summary>
    /// Uses the same window rules as Update but also draws the active state. Inside a limited
    /// window the activity text shows Value; inside an activity window it shows activityValue and
    /// practical takes that value. Outside a limited window the card is destroyed; outside an
    /// activity window the decoration is hidden and practical is reset. ChangeUi is skipped in both
    /// of those cases, and nothing changes when neither array holds two entries.
    /// </summary>
    private void IsActivety()
    {

        if (productModel.limitTime.Length > 1)
        {

            if (MonoSingleton<GameTimeManager>.Instance.simServerTime < Utils.TimestampToDateTime(productModel.limitTime[1])
           && MonoSingleton<GameTimeManager>.Instance.simServerTime > Utils.TimestampToDateTime(productModel.limitTime[0]))
            {
                SetLabel(ActivityPriceTxt, productModel.Value.ToString());
            }
            else
            {
                this.ControllerInstance<ProductController>().UnBindModel();
                Destroy(this.gameObject);
                return;

            }
            ChangeUi();


        }
        else if (productModel.activityTime.Length > 1)
        {
            if (MonoSingleton<GameTimeManager>.Instance.simServerTime < Utils.TimestampToDateTime(productModel.activityTime[1])
               && MonoSingleton<GameTimeManager>.Instance.simServerTime > Utils.TimestampToDateTime(productModel.activityTime[0]))
            {
                SetLabel(ActivityPriceTxt, productModel.activityValue.ToString());
                practical = productModel.activityValue;
            }
            else
            {
                SkinObj.SetActive(false);
                SkinTimeBg.SetActive(false);
                practical = productModel.Value;
                Debuger.Log("practical=" + practical);
                return;
            }
            ChangeUi();
        }

    }

    /// <summary>
    /// Shows the activity decoration and the window dates as month.day-month.day taken from
    /// GetTimeInfo. It shows Desc as the original price, so Desc must parse as a float or
    /// float.Parse throws.
    /// </summary>
    private void ChangeUi()
    {
        SkinObj.SetActive(true);
        SkinTimeBg.SetActive(true);
        SetSprite(ActivityIcon, "Shop_Frame_zs");
        ActivityTimeTxt.text = (Utils.TimestampToDateTime(GetTimeInfo(productModel, 0))).ToString("MM.dd") + "-" + Utils.TimestampToDateTime(GetTimeInfo(productModel, 1)).ToString("MM.dd"); ;
        Debuger.Log("productModel.Desc=" + productModel.Desc);
        float active = float.Parse(productModel.Desc);
        SetLabel(priceText, (active).ToString());
        SetLabel(saleUnitText, "原价");
        SetLabel(ActivityUnitText, "现价");
    }

    //如果是规定时间段，并且不进行判断的方法
    private int GetTimeInfo(ProductModel model, int index)
    {
        if (model.limitTime.Length == 0)
        {
            return model.activityTime[index];
        }
        else
        {
            return model.limitTime[index];
        }

    }
    /// <summary>
    /// Balances are loaded first, and every check below reads moneyNum and wireHouseSeedCount from
    /// that call. Seeds, fertilizer and props need moneyNum of at least Value and an owned count
    /// below maxCount, then open the purchase dialog by message. For skins and the default case, a
    /// guest's first such click of the day shows the bind-account prompt instead. Otherwise a
    /// confirmation is shown, and on confirm the balance is checked again and one unit is
    /// requested. Guardian does nothing.
    /// </summary>
    private void OnBuyClick()
    {
        Debuger.Log("Buy:" + productModel.ID);

        GetUserWareHoseMoneyInfo(productModel);

        switch (productModel.productType)
        {
            case ProductType.seed:
                Debuger.Log("种子");
                if (moneyNum < productModel.Value)
                {
                    // priceType 1 shows the coin shortage message. Only the diamond case also
                    // opens the recharge view.
                    if (productModel.priceType == 1)
                    {
                        UIViewSingleton<ToastManager>.Instance.ShowFormat("游戏币不足，请及时兑换");

                    }
                    else
                    {
                        UIViewSingleton<ToastManager>.Instance.ShowFormat("钻石不足，请及时充值");
                        GotoDimView();
                    }

                    return;
                }
                else if (wireHouseSeedCount >= maxCount)
                {
                    UIViewSingleton<ToastManager>.Instance.ShowFormat("已达到购买上限");
                    return;
                }
                TMessage.Notify(new ShowBuySeedTankViewMsg() { info = productModel }, true);
                break;
            case ProductType.fertilizer:
                if (moneyNum < productModel.Value)
                {
                    UIViewSingleton<ToastManager>.Instance.ShowFormat("游戏币不足，请及时兑换");
                    return;
                }
                else if (wireHouseSeedCount >= maxCount)
                {
                    UIViewSingleton<ToastManager>.Instance.ShowFormat("已达到购买上限");
                    return;
                }
                TMessage.Notify(new ShowBuySeedTankViewMsg() { info = productModel }, true);
                break;

            case ProductType.props:
                if (moneyNum < productModel.Value)
                {
                    UIViewSingleton<ToastManager>.Instance.ShowFormat("钻石不足，请及时充值");
                    return;
                }
                else if (wireHouseSeedCount >= maxCount)
                {
                    UIViewSingleton<ToastManager>.Instance.ShowFormat("已达到购买上限");
                    return;
                }
                TMessage.Notify(new ShowBuySeedTankViewMsg() { info = productModel }, true);
                break;
            case ProductType.guardian:
                break;
            case ProductType.skin:
                if (GameService.state.loginType == LoginType.guest
                    && MonoSingleton<GameTimeManager>.Instance.CheckIfFirstDoSthToday(UserInfo.instance.dbid + "ShowBindAccountSkinShop"))
                {
                    TMessage.Notify<ShowBindAccountViewMsg>(null, true);
                }
                else
                {
                    Debuger.Log("买皮肤弹窗:" + Time.time);
                    // The prompt and the check both use practical, so the activity price applies
                    // while its window is open. The callback reads the moneyNum field when it
                    // runs.
                    MonoSingleton<PromptManager>.Instance.Show(ConverSionSkin(practical, productModel.Name), () =>
                    {
                        if (moneyNum < practical)
                        {
                            UIViewSingleton<ToastManager>.Instance.ShowFormat("钻石不足，请及时充值");
                            // Invoke finds GotoDimView by its name, so renaming that method breaks
                            // this call without a compile error.
                            Invoke("GotoDimView", 0.0f);
                            return;
                        }
                        else
                        {

                            UICache.buyProductNumber = productModel.Num;
                            Account.baseCall.bags.reqBuyItem(productModel.ID, 1);
                        }

                    }, () =>
                    {
                    });
                }

                break;
            default:
                if (GameService.state.loginType == LoginType.guest
                    && MonoSingleton<GameTimeManager>.Instance.CheckIfFirstDoSthToday(UserInfo.instance.dbid + "ShowBindAccountTipShop"))
                {
                    TMessage.Notify<ShowBindAccountViewMsg>(null, true);
                }
                else
                {
                    Debuger.Log("买游戏币弹窗:" + Time.time);
                    // Coin packages use Value, not practical; the prompt shows Value diamonds for
                    // Num coins.
                    MonoSingleton<PromptManager>.Instance.Show(ConverSionCoin(productModel.Value, productModel.Num), () =>
                    {
                        if (moneyNum < productModel.Value)
                        {
                            UIViewSingleton<ToastManager>.Instance.ShowFormat("钻石不足，请及时充值");
                            Invoke("GotoDimView", 0.0f);
                            return;
                        }
                        else
                        {

                            UICache.buyProductNumber = productModel.Num;
                            Account.baseCall.bags.reqBuyItem(productModel.ID, 1);
                        }
                    }, () =>
                    {
                    });
                }
                break;
        }
    }

    private void GotoDimView()
    {
        TMessage.Notify<ShowBuyEggViewMsg>(null, true);
    }

    private void OnSkinClick()
    {
        Debug.Log("SkinClick name=" + productModel.itemDesc.SkinBgRes);
        // Sends the first skin background of the item, so SkinBgRes needs at least one entry.
        TMessage.Notify(new ShowShopSkinSpriteMsg() { spriteName = productModel.itemDesc.SkinBgRes[0] });
    }
    #region 换算金币方法
    public string ConverSionCoin(double eggNum, int buyCoinNum)
    {
        return string.Format("确定要花 <color=#FF4B14>{0} </color> 钻石\r\n兑换<color=#228271> {1} </color>游戏币吗？", eggNum, buyCoinNum);


    }
    public string ConverSionSkin(double eggNum, string name)
    {
        return string.Format("确定花费 <color=#FF4B14>{0}个钻石</color> 购买一套\r\n{1}吗？", eggNum, name);


    }
    #endregion
    private void ConversionOrBuy()
    {
        if (productModel.productType == ProductType.coinPackage)
        {
            SetLabel(buyWayText, "兑 换");
        }
        else
        {
            SetLabel(buyWayText, "购 买");
        }

    }

    /// <summary>
    /// Enum.GetName returns null for an index with no member, such as 10.
    /// </summary>
    private string GetIconSpriteNameByIconIndex(int iconIndex)
    {
        //Note:iconIndex！=商品Id
        string iconSpriteName = Enum.GetName(typeof(SpriteNameToProductIconIndex), iconIndex);
        return iconSpriteName;
    }
    #region 界面
    protected override void OnEnable()
    {
        // Both listeners are removed in OnDisable, so there is one registration per enabled
        // period.
        AddButtonListener(skinBtn, OnSkinClick);
        buyBtn.onClick.AddListener(OnBuyClick);
    }

    protected override void OnDisable()
    {
        RemoveButtonListener(skinBtn, OnSkinClick);
        buyBtn.onClick.RemoveListener(OnBuyClick);

    }
    #endregion

    /// <summary>
    /// 获取自己身上的金币信息和种子数量
    /// </summary>
    /// <param name="info"></param>
    public void GetUserWareHoseMoneyInfo(ProductModel info)
    {
        switch (info.productType)
        {
            case ProductType.coinPackage:
                moneyNum = UserInfo.instance.diamonds;
                wireHouseSeedCount = (int)UserInfo.instance.coins;
                Debuger.Log("当前钻石数目:" + moneyNum + "当前金币数目:" + wireHouseSeedCount);
                break;
            case ProductType.skin:
                moneyNum = UserInfo.instance.diamonds;
                wireHouseSeedCount = (int)UserInfo.instance.coins;
                Debuger.Log("当前钻石数目:" + moneyNum + "当前金币数目:" + wireHouseSeedCount);
                break;
            case ProductType.props:
                moneyNum = UserInfo.instance.diamonds;
                Debuger.Log("当前钻石数目:" + moneyNum);
                wireHouseSeedCount = _itemInfos.Find(x => x.itemId == info.ItemID).num;
                break;
            default:
                if (info.priceType == 1)
                {
                    moneyNum = UserInfo.instance.coins;
                }
                else
                {
                    moneyNum = UserInfo.instance.diamonds;
                }
                Debuger.Log("当前金币数目:" + moneyNum + "info.ItemId" + info.ItemID + "_itemInfos.count" + _itemInfos.Count);
                wireHouseSeedCount = _itemInfos.Find(x => x.itemId == info.ItemID).num;
                Debuger.Log(info.Name + "現有數量=" + wireHouseSeedCount);

                break;
        }
    }
}
