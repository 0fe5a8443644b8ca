/*
 * Shows the guardian purchase screen for two products with item IDs 5001 (seven days) and 5002
 * (thirty days). InitUi fills both prices from the product list, and a ShowBuyGuardianViewMsg
 * drives Show. When the player's guardian model reports a purchase, ChangeView starts a coroutine
 * that updates a remaining-time label each second, greys both buy buttons and sets isBuyGuardian,
 * which the buy handlers check before prompting. When the purchase lapses, the coroutine hands
 * control back to ChangeView. A separate pair of rule panels opens from the left and right buttons
 * and closes on a left-mouse press.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CoreFramework;
using KBEngine;
/// <summary>
///买管家界面
/// </summary> 
public class BuyGuardianView : UIViewControllerWithCloseBtn
{
    //7天和30天文本界面
    public GameObject SevenRoot, MoneRoot;
    //右上角规则界面
    public GameObject LeftGuardImag;
    public GameObject RightGuardImage;
    public Button LeftGuardBtn;
    public Button RightGrardBtn;
    /// <summary>
    /// SevenText counts down item 5001 inside SevenRoot, and MoneText counts down item 5002 inside
    /// MoneRoot.
    /// </summary>
    public Text SevenText, MoneText;
    public Text priceText1, priceText2;
    public Button buyBtn0, buyBtn1;
    public override void InitUi()
    {
        // Prices are looked up by ItemID, and the text shown here is reused as-is in the Buy0 and
        // Buy1 confirmation prompts.
        priceText1.text = GameService.data.productDescList.Find((ProductDesc info) => { return info.ItemID == 5001; }).Value.ToString();
        priceText2.text = GameService.data.productDescList.Find((ProductDesc info) => { return info.ItemID == 5002; }).Value.ToString();

    }
    //是否买过管家,默认为未续费
    bool isBuyGuardian;

    public void Show(ShowBuyGuardianViewMsg msg)
    {
        //判断是否页面切换或者初始界面是否未买过管家
        if (msg.notifyView == NotifyViewType.afterInit)
        {
            LeftBtnClick();
            base.Show();

            // With no purchase the screen returns to its default state: both countdowns are
            // hidden, both buy buttons are un-greyed, and ChangeView is skipped.
            if (!GuardianManager.selfModel.hasBought)
            {
                isBuyGuardian = false;
                MoneRoot.SetActive(false);
                SevenRoot.SetActive(false);
                Utils.SetFadeEffect(false, buyBtn0.gameObject);
                Utils.SetFadeEffect(false, buyBtn1.gameObject);
                return;
            }
        }

        // Reached for every other notify type, and for a fresh open when a guardian is bought, so
        // the state is recomputed from the model's ItemId.
        ChangeView();
    }
    /// <summary>
    /// 改变界面
    /// </summary>
    void ChangeView()
    {
        // ItemId picks the countdown: 5001 uses SevenRoot and SevenText, 5002 uses MoneRoot and
        // MoneText, and any other value resets the view the same way Show does.
        if (GuardianManager.selfModel.ItemId == 5001)
        {
            StartCoroutine(setTime(SevenRoot, SevenText));
            MoneRoot.SetActive(false);
        }
        else if (GuardianManager.selfModel.ItemId == 5002)
        {
            StartCoroutine(setTime(MoneRoot, MoneText));
            SevenRoot.SetActive(false);
        }
        else
        {
            Debuger.Log("btn边正常");
            isBuyGuardian = false;
            MoneRoot.SetActive(false);
            SevenRoot.SetActive(false);
            Utils.SetFadeEffect(false, buyBtn0.gameObject);
            Utils.SetFadeEffect(false, buyBtn1.gameObject);
        }
    }
    /// <summary>
    /// 设置倒计时
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    IEnumerator setTime(GameObject obj, Text text)
    {
        obj.SetActive(true);
        // Set true here and set false only by ChangeView's fallback branch or Show's not-bought
        // path; while it is true, Buy0 and Buy1 show a toast instead of prompting.
        isBuyGuardian = true;
        Utils.SetFadeEffect(true, buyBtn0.gameObject, ResMgr.Instance.greyMaterial);
        Utils.SetFadeEffect(true, buyBtn1.gameObject, ResMgr.Instance.greyMaterial);
        string remainStr = string.Empty;
        float progress = 0;

        // Polls hasBought once per second, so the label can trail the real end time by up to a
        // second.
        while (GuardianManager.selfModel.hasBought)
        {
            // Each pass converts the simulated server time to a timestamp and compares it with
            // endTime and the duration in minutes to build the remaining-time string.
            GameTool.GetRemainTimeAndProgress(Utils.DateTimeToTimestamp(GameTimeManager.Instance.simServerTime), GuardianManager.selfModel.endTime, GuardianManager.selfModel.guardianDuarationMinute, out remainStr, out progress);
            text.text = string.Format("剩余工作时间:{0}", remainStr);
            yield return Utils.Yield.GetYieldForSeconds(1f);
        }
        // Once hasBought turns false, ChangeView re-reads ItemId to decide what the screen shows
        // next.
        ChangeView();


    }

    //7日购买
    void Buy0()
    {
        if (isBuyGuardian)
        {

            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("已经雇佣管家了", TOAST_TYPE.landscape, false);
            return;
        }

        PromptManager.Instance.Show($"确定要花{priceText1.text}钻石\r\n雇佣管家<color=#ff0000>7</color>天吗?", () =>
        {
            // The balance check uses GetGuardianPrice rather than the displayed text; if the
            // player is short, the egg-buying view opens and a toast explains why.
            if (UserInfo.instance.diamonds < GuardianManager.selfModel.GetGuardianPrice(5001))
            {
                TMessage.Notify<ShowBuyEggViewMsg>();
                UIViewSingleton<ToastManager>.Instance.Show("您的钻石不足，请及时兑换", TOAST_TYPE.landscape, false);
                return;
            }
            // The request sends the product entry's ID, not its ItemID, with a quantity of 1.
            Account.baseCall.bags.reqBuyItem(GameService.data.productDescList.Find(x => x.ItemID == 5001).ID, 1);
       },
       () => { },
       -1f,
       PROMPT_TYPE.landscape
       );
    }
    //30日购买
    void Buy1()
    {
        // Mirrors Buy0 for item 5002 and priceText2.
        if (isBuyGuardian)
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("已经雇佣管家了", TOAST_TYPE.landscape, false);

            return;
        }
        PromptManager.Instance.Show($"确定要花{priceText2.text}钻石\r\n雇佣管家<color=#ff0000>30</color>天吗?", () =>
        {
            if (UserInfo.instance.diamonds < GuardianManager.selfModel.GetGuardianPrice(5002))
            {
                TMessage.Notify<ShowBuyEggViewMsg>();
                UIViewSingleton<ToastManager>.Instance.Show("您的钻石不足，请及时兑换", TOAST_TYPE.landscape, false);

                return;
            }
            Account.baseCall.bags.reqBuyItem(GameService.data.productDescList.Find(x => x.ItemID == 5002).ID, 1);


        },
        () => { },
        -1f,
        PROMPT_TYPE.landscape
        );

    }
    /// <summary>
    /// 刷新管家页面按钮状态
    /// </summary>
    /// <param name="msg"></param>
    void SetButtonState(ClearGuardianLogMsg msg)
    {
        // Re-runs ChangeView against the latest guardian model.
        ChangeView();
    }

    /// <summary>
    /// True while either rule panel is open, so Update knows that a press should close it.
    /// </summary>
    bool isActive;
    /// <summary>
    /// 点击左按钮出现左边界面
    /// </summary>
    void LeftBtnClick()
    {
        LeftGuardImag.gameObject.SetActive(true);
        RightGuardImage.gameObject.SetActive(false);
        isActive = true;
    }
    /// <summary>
    /// 点击右按钮出现右边界面
    /// </summary>
    void RightBtnClick()
    {
        LeftGuardImag.gameObject.SetActive(false);
        RightGuardImage.gameObject.SetActive(true);
        isActive = true;
    }
    #region base override
    protected override void OnEnable()
    {
        base.OnEnable();
        // Every listener added here has a matching removal in OnDisable; keep the two lists in
        // step so handlers are not registered twice after re-enabling.
        this.AddListener<ShowBuyGuardianViewMsg>(Show);
        this.AddListener<ClearGuardianLogMsg>(SetButtonState);
        AddButtonListener(buyBtn0, Buy0);
        AddButtonListener(buyBtn1, Buy1);
        AddButtonListener(LeftGuardBtn, LeftBtnClick);
        AddButtonListener(RightGrardBtn, RightBtnClick);


    }
    public override void Hide()
    {
        // Clears the rule panels and isActive before hiding, so a reopened view does not start
        // with a stale panel.
        LeftGuardImag.gameObject.SetActive(false);
        RightGuardImage.gameObject.SetActive(false);
        isActive = false;
        base.Hide();

    }
    void Update()
    {
        // Any held left-mouse press while a panel is open closes both panels, so a tap anywhere
        // dismisses the rules.
        if (Input.GetMouseButton(0) && isActive)
        {
            LeftGuardImag.gameObject.SetActive(false);
            RightGuardImage.gameObject.SetActive(false);
            isActive = false;
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        this.RemoveListener<ShowBuyGuardianViewMsg>(Show);
        this.RemoveListener<ClearGuardianLogMsg>(SetButtonState);
        RemoveButtonListener(buyBtn0, Buy0);
        RemoveButtonListener(buyBtn1, Buy1);
        RemoveButtonListener(LeftGuardBtn, LeftBtnClick);
        RemoveButtonListener(RightGrardBtn, RightBtnClick);

    }


    #endregion
}
