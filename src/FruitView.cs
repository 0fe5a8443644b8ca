/*
 * Exchanges fruit items for a currency through a dialog. InitView fills the labels from the given
 * ItemModel, looking up the currency name and the rate in GameService.data through the fruit
 * item's EffectID entries. Typed amounts are corrected when editing ends. The yes button asks for
 * confirmation with the computed amount and, on confirming, sends reqUseItem with the typed count.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;



public class FruitView : UIViewController
{
    public Button btnYes;
    public Button btnNo;
    public InputField iptField;
    public Text currencyName;
    public Text fruitNum;
    public Text title;
    public ItemModel itemModel;
    private float fruitToBi;//果实兑换比
    private string getBiName;

    /// <summary>
    /// Finds the effect whose ID equals the fruit description's EffectID[1] and takes its Value[0];
    /// for three currency names it is divided by 100, so a Value[0] of 250 gives 2.5. Zero means
    /// not yet loaded, so the value is kept only once it is non-zero.
    /// </summary>
    private float FruitToBi
    {
        get
        {
            if (fruitToBi == 0)
            {
                fruitToBi = GameService.data.itemEffectDescList.Find(
                    effectDesc =>
                    {
                        return effectDesc.ID == GameService.data.itemDescList.Find(x => x.itemInfoType == ItemInfoType.fruit).EffectID[1];
                    }
                ).Value[0];

                if (GetBiName == "E币"|| GetBiName == "开元通宝" || GetBiName == "金蛋")
                {
                    fruitToBi = fruitToBi / 100;
                }
            }

            return fruitToBi;
        }
    }
    /// <summary>
    /// Finds the effect for EffectID[0] and maps its Value[0] through BiId to a name; an unknown id
    /// yields 游戏币.
    /// </summary>
    public string GetBiName
    {
        get
        {
            if(string.IsNullOrEmpty(getBiName))
            {
                int getBiId = GameService.data.itemEffectDescList.Find(effectDesc =>
                {
                    return effectDesc.ID == GameService.data.itemDescList.Find(x => x.itemInfoType == ItemInfoType.fruit).EffectID[0];
                }).Value[0];
                switch (getBiId)
                {
                    case (int)BiId.游戏币:
                        return "游戏币";
                    case (int)BiId.钻石:
                        return "钻石";
                    case (int)BiId.开元通宝:
                        return "开元通宝";
                    case (int)BiId.E币:
                        return "E币";
                    case (int)BiId.人民币:
                        return "人民币";
                    case (int)BiId.金蛋:
                        return "金蛋";
                    case (int)BiId.ATM币:
                        return "ATM币";
                    default:
                        return "游戏币";

                }
            }
            return getBiName;
        }
    }
    
    public void InitView(ItemModel model)
    {
        itemModel = model;
        currencyName.text = GetBiName;
        fruitNum.text = itemModel.num.ToString() + "个";
        iptField.text = string.Empty;
        title.text = string.Format("(注：1个{0}≈{1}个{2})", itemModel.itemDesc.ItemName, this.FruitToBi, GetBiName);
    }
    void btnYesClick()
    {
        // Empty input is refused before any prompt opens.
        if (string.IsNullOrEmpty(iptField.text))
        {
            UIViewSingleton<ToastManager>.Instance.Show("输入框不能为空", TOAST_TYPE.landscape);
            return;
        }

        // The amount shown is FruitToBi times the typed count, so a rate of 2.5 and an input of 4
        // shows 10. Confirming and cancelling both hide the view.
        MonoSingleton<PromptManager>.Instance.Show(string.Format("您确定将 <color=#FF4B14>{0} </color>个{1}兑换成\r\n<color=#FF4B14>{2}</color>个{3}吗？", iptField.text,itemModel.itemDesc.ItemName, FruitToBi*float.Parse(iptField.text), GetBiName),
            () =>
            {
                KBEngine.Account.baseCall.bags.reqUseItem(itemModel.uuid, int.Parse(iptField.text));
                Hide();
            }, () =>
            {
                Hide();
            });
    }
    void btnNoClick()
    {
        iptField.text = string.Empty;
        this.Hide();
    }
    /// <summary>
    /// Runs when editing ends: empty, non-numeric or non-positive input becomes 1, and a count
    /// above the owned number is clamped to it (owning 5 and typing 8 gives 5). A valid value is
    /// left as typed, with no toast.
    /// </summary>
    void iptEndChanged(string num)
    {
        string toastStr = string.Empty;
        int value;
        if (string.IsNullOrEmpty(num))
        {
            toastStr = "输入框不能为空";
            this.iptField.text = "1";
        }
        else if (!int.TryParse(num, out value) || value <= 0)
        {
            toastStr = "不可为0";
            this.iptField.text = "1";
        }
        else if (value > itemModel.num)
        {
            toastStr = "输入值不可大于拥有值";
            this.iptField.text = this.itemModel.num.ToString();
        }

        if (!string.IsNullOrEmpty(toastStr))
        {
            UIViewSingleton<ToastManager>.Instance.Show(toastStr, TOAST_TYPE.landscape);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(btnYes, btnYesClick);
        AddButtonListener(btnNo, btnNoClick);
        iptField.onEndEdit.AddListener(iptEndChanged);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(btnYes, btnYesClick);
        RemoveButtonListener(btnNo, btnNoClick);
        iptField.onEndEdit.RemoveListener(iptEndChanged);
    }
}
