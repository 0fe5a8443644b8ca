/*
 * Displays one gacha-machine offer from a BuyEggModel: its icon, currency sprite, quantity, price,
 * a first-purchase label and a star pattern chosen by the offer ID. The afterInit update fills all
 * of these, while later updates only hide the first-purchase label. The buy button either sends a
 * guest to account binding or opens the payment panel with this offer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Timers;
using CoreFramework;

public class EggItem : UIViewController {
    public Image iconImg;
    public Image monkeyImg;   //图片类型货币
    public Image laberImg;    //首购Lab
    public Text numTxt;       //描述
    public Text priceTxt;     //价格
    public BuyEggModel info;  //数据
    public Button SureBtn;    //buy按钮

    /// <summary>
    /// ChangeStarActive addresses stars 1-based, so star n is stars[n-1].
    /// </summary>
    public Transform[] stars; // 扭蛋机的星级


    public override void UpdateView(Model Info, NotifyViewType type) {
        info = (BuyEggModel)Info;
        if (type == NotifyViewType.afterInit) {
            Show(info);
            AddStar();
            
        } else {
            UpdateItem(info);
        }
    }

    private void Show(BuyEggModel info) {
        SetSprite(iconImg, info.icon);
        SetSprite(monkeyImg, GameTool.GetPayTypeSpriteNameByPayTypeIndex(info.priceType));

        SetLabel(numTxt, "x" + info.payNum.ToString());
        SetLabel(priceTxt, info.price.ToString());
        // IsfristBuy is a static flag, so every item shows or hides the label together.
        if (BuyEggModel.IsfristBuy) {
            laberImg.gameObject.SetActive(true);
        } else {
            laberImg.gameObject.SetActive(false);
        }
    }


    private void UpdateItem(BuyEggModel info) {
        // Any non-init update removes the first-purchase label.
        if (laberImg.gameObject.activeSelf) {
            laberImg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Buy Button act
    /// </summary>
    void SureBtnClick() {
        // Guests go to the bind-account view when the daily check keyed by their dbid plus a
        // suffix returns true; everyone else gets the pay panel.
        if (GameService.state.loginType == LoginType.guest && GameTimeManager.Instance.CheckIfFirstDoSthToday(UserInfo.instance.dbid.ToString() + "ShowBindAccountTipEgg"))
        {
            TMessage.Notify<ShowBindAccountViewMsg>();
        }
        else
        {
            TMessage.Notify<ShowPayPanelMsg>(new ShowPayPanelMsg()
            {
                model = info
            });

        }
    }

    /// <summary>
    /// 设置没个扭蛋机的星星状态
    /// </summary>
    private void AddStar()
    {
        // IDs 15 to 20 each light a fixed set of stars; any other ID leaves the stars as authored.
        switch (info.ID)
        {
            case 15 :
                ChangeStarActive(4);
                break ;
            case 16 :
                ChangeStarActive(1, 2);
                break ;
            case 17:
                ChangeStarActive(2, 3, 6);
                // Some patterns also move stars 6 and 3 to fixed positions, keeping star 2's z.
                stars[5].rectTransform().localPosition = new Vector3(103.9f, -28.8f, stars[1].rectTransform().localPosition.z);
                stars[2].rectTransform().localPosition = new Vector3(67.6f, 40.97f, stars[1].rectTransform().localPosition.z);
                break;
            case 18:
                ChangeStarActive(1, 6);
                stars[5].rectTransform().localPosition = new Vector3(103.9f, -28.8f, stars[1].rectTransform().localPosition.z);
                break;
            case 19:
                ChangeStarActive(3, 6);
                stars[5].rectTransform().localPosition = new Vector3(103.9f, -28.8f, stars[1].rectTransform().localPosition.z);
                stars[2].rectTransform().localPosition = new Vector3(20.6f, 57.8f, stars[1].rectTransform().localPosition.z);
                break;
            case 20:
                ChangeStarActive(1, 4, 5);
                break ;
            
                default :
                    break;
        }
    }

    /// <summary>
    /// 改变星星显示
    /// </summary>
    /// <param name="indexs">Indexs.</param>
    private void ChangeStarActive(params int[] indexs)
    {
        // All stars are turned off first so only the listed ones remain lit; for example, ID 20
        // calls ChangeStarActive(1, 4, 5), which lights stars[0], stars[3] and stars[4].
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }

        for (int j = 0; j < indexs.Length; j++)
        {
            stars[indexs[j] - 1].SetActive(true);
        }
    }

    #region base override

    protected override void OnEnable() {
        base.OnEnable();
        AddButtonListener(SureBtn, SureBtnClick);
    }

    protected override void OnDisable() {
        base.OnDisable();
        RemoveButtonListener(SureBtn, SureBtnClick);
    }

    #endregion base override
}
