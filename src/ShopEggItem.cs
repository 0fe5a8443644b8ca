/*
 * Shows one shop product and handles its purchase. A click opens a confirm prompt, and the confirm
 * callback checks the gold-egg balance before asking the server for one unit. Coin packages go
 * straight to the prompt; other products first check the owned item count against a cap of 9999.
 */
using CoreFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopEggItem : UIViewController {
    public Text txt_name;
    public Text txt_num;
    public Image Icon;
    public Button Btn_buy;
    ProductModel productModel;
    long wireHouseSeedCount;
    /// <summary>
    /// Caches the product and fills icon, name and price; Btn_buyClick relies on this model being
    /// set.
    /// </summary>
    public override void UpdateView(Model pInfo, CoreFramework.NotifyViewType type)
    {
        productModel = pInfo as ProductModel;
        SetSprite(Icon, productModel.Icon);
        SetLabel(txt_name,productModel.Name);
        SetLabel(txt_num, productModel.Value.ToString());
    }
    void Btn_buyClick()
    {
        if(productModel.productType== ProductType.coinPackage)
        {
            MonoSingleton<PromptManager>.Instance.Show(ConverSionCoin(productModel.Value, productModel.Num), delegate
            {

                // The balance is checked when the player confirms, not when the prompt opens; if
                // it is too low, a toast is shown and no request is sent.
                if (UserInfo.instance.eggs < productModel.Value)
                {
                    UIViewSingleton<ToastManager>.Instance.ShowFormat("金蛋不足，请及时充值");
                    return;
                }
                // Stores the product's Num in UICache before the request; reqBuyItem itself always
                // asks for quantity 1.
                UICache.buyProductNumber = productModel.Num;
                KBEngine.Account.baseCall.bags.reqBuyItem(productModel.ID, 1);
            }, delegate
            {

            });
        }
        else
        {
            // Finds the owned stack of the product's item; at 9999 or more the prompt is skipped
            // and a limit toast is shown.
            wireHouseSeedCount = ItemModel.All.Find(x=> x.itemId == productModel.ItemID).num;
            if (wireHouseSeedCount >= 9999)
            {
                UIViewSingleton<ToastManager>.Instance.ShowFormat("已达到购买上限");
            }
            else
            {
                MonoSingleton<PromptManager>.Instance.Show(ConverSionFarm(productModel.Value,productModel.Name), delegate
                {

                    if (UserInfo.instance.eggs < productModel.Value)
                    {
                        UIViewSingleton<ToastManager>.Instance.ShowFormat("金蛋不足，请及时充值");
                        return;
                    }
                    UICache.buyProductNumber = productModel.Num;
                    KBEngine.Account.baseCall.bags.reqBuyItem(productModel.ID, 1);

                }, delegate
                {

                });

            }
        }
    }
    /// <summary>
    /// Fills two rich-text colored slots split by a \r\n break; price 100 and 5000 coins land in
    /// those slots.
    /// </summary>
    public string ConverSionCoin(double eggNum,int buyCoinNum)
    {
        return string.Format("确定要花 <color=#FF4B14>{0} </color> 金蛋\r\n兑换<color=#228271> {1} </color>游戏币吗？", eggNum, buyCoinNum);
    }
    public string ConverSionFarm(double eggNum, string Name)
    {
        return string.Format("确定要花 <color=#FF4B14>{0} </color> 金蛋\r\n购买<color=#228271> {1} </color>吗？", eggNum, Name);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(Btn_buy, Btn_buyClick);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(Btn_buy, Btn_buyClick);
    }
}
