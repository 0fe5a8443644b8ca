/*
 * One seed entry in a seed picker. UpdateView stores the item model and either builds the whole
 * entry or refreshes only the count. The count is read from ItemModel.All by itemId, shortened for
 * very large values, and colored red at zero. changeGrey and changeWhite toggle a disabled look
 * guarded by isGrey. While grey, a click shows a toast instead of lighting the entry and sending
 * SendToSawPanel.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

public class SeedItemView : UIViewController
{
    public Image icon;// 种子图标
    public Image lightImg;// 选择后激发的高亮特效
    public Text txtseedName;// 种子名字
    public Text txtseedNum;// 库存种子数量
    public Button seletBtn;// 选择按钮
    public ItemModel ProdInfo;// 种子的id信息
    /// <summary>
    /// Last quantity read by GetProductNum.
    /// </summary>
    long productNum;// 临时保存背包里的数量
    bool changeColor;// 数量不足变红
    bool isGrey;// 按钮禁用状态

    // 刷新界面，创建新的界面
    public override void UpdateView(Model pInfo, NotifyViewType type)
    {
        ProdInfo = (ItemModel)pInfo;
        // ShowView builds the full entry; any other notify type refreshes only the count.
        if (type == NotifyViewType.ShowView)
        {
            showItem();
        }
        else
        {
            UpdateItem();
        }
    }

    // 创建界面
    void showItem()
    {
        SetSprite(icon, InitIcon());
        SetLabel(txtseedName, ProdInfo.productDesc.Name);
        SetLabel(txtseedNum, GetProductNum(out changeColor));
        if (changeColor)
        {
            txtseedNum.color = new Color(1, 0, 0);
        }
        else
        {
            txtseedNum.color = new Color(1, 1, 1);
        }
    }

    // 初始化种子的图标
    string InitIcon()
    {
        // IDs 1001 and 1002 use fixed sprites and keep the ContentSizeFitter. Any other ID
        // disables it, forces a 120 by 120 size, and needs an entry with that ID in itemDescList.
        switch (ProdInfo.itemId)
        {
            case 1002:
                return "Land_Frame_zz02";

            case 1001:
                return "Land_Frame_zz01";
            default:
                icon.GetComponent<ContentSizeFitter>().enabled = false;
                icon.rectTransform().sizeDelta = new Vector2(120, 120);
                return GameService.data.itemDescList.Find(x => x.ID == ProdInfo.itemId).ItemIconRes;
        }
    }

    // 刷新界面
    void UpdateItem()
    {
        SetLabel(txtseedNum, GetProductNum(out changeColor));
        if (changeColor)
        {
            txtseedNum.color = new Color(1, 0, 0);
        }
        else
        {
            txtseedNum.color = new Color(1, 1, 1);
        }
    }

    // 获得指定种子的数量
    string GetProductNum(out bool ischangeColor)
    {
        // ProdInfo.itemId must be present in ItemModel.All.
        productNum = ItemModel.All.Find(x => x.itemId == ProdInfo.itemId).num;
        string str;

        // Counts above 100,000,000 are divided and shown with two decimals and the suffix;
        // 250,000,000 gives "x2.50亿". Exactly 100,000,000 is not above, so it shows "x100000000".
        if (productNum > 100000000)
        {
            float newpricenum = productNum / 100000000f;
            str = string.Format("x{0:F2}亿", newpricenum);
        }
        else
        {
            str = string.Format("x{0}", productNum);
        }
        // Only a count of exactly zero turns the text red.
        if (productNum == 0)
        {
            ischangeColor = true;
        }
        else
        {
            ischangeColor = false;
        }
        return str;
    }

    // 选择某个种子
    void seletBtnClick()
    {
        if (isGrey)
        {
            // Item 1001 and every other item get different toast messages.
            if (ProdInfo.itemId == 1001)
            {
                UIViewSingleton<ToastManager>.Instance.Show("当前土地不可种植神秘种子", TOAST_TYPE.landscape, false);
            }
            else
            {
                UIViewSingleton<ToastManager>.Instance.Show("黄土地只可种植神秘种子", TOAST_TYPE.landscape, false);
            }
        }
        else
        {
            // Lights the highlight and broadcasts the selected model. Of this class's methods,
            // only changeGrey turns the highlight off again.
            lightImg.gameObject.SetActive(true);
            TMessage.Notify(new SendToSawPanel() { model = ProdInfo }, true);


        }
    }

    // 所有种子设置为灰度
    public void changeGrey()
    {
        // The isGrey guards make repeated calls do nothing.
        if (isGrey)
        {
            return;
        }
        Utils.SetFadeEffect(true, icon.gameObject, ResMgr.Instance.greyMaterial);
        // Moves the greyed entry to the end of its parent's child order. changeWhite does not move
        // it back.
        base.transform.SetAsLastSibling();
        isGrey = true;
        lightImg.gameObject.SetActive(false);
    }

    // 所有种子取消灰度
    public void changeWhite()
    {
        if (!isGrey)
        {
            return;
        }
        Utils.SetFadeEffect(false, icon.gameObject, null);
        isGrey = false;
        // Recomputes the count and its color when the entry becomes selectable again.
        SetLabel(txtseedNum, GetProductNum(out changeColor));
        if (changeColor)
        {
            txtseedNum.color = new Color(1, 0, 0);
        }
        else
        {
            txtseedNum.color = new Color(1, 1, 1);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(seletBtn, seletBtnClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(seletBtn, seletBtnClick);
    }
}
