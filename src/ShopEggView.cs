/*
 * Runs a shop screen that lists golden-egg products and a recharge page where the player enters a
 * phone number, trade password, SMS code and amount. InitUi fills the list from a pool, adding one
 * item for each product whose ID is not yet in ProductModel.All. Recharging takes two steps:
 * SendClick starts ReqSmsVerifyCode, then BtnYesClick validates the fields and starts
 * ReqYanzhengCode, whose confirm prompt sends the recharge through Account.baseCall. The sentTime
 * field links the send request, the SetChangeTxte countdown and BtnNoClick, which resets it.
 * Listeners are added in OnEnable and removed in OnDisable.
 */
using KBEngine;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Utils;

/// <summary>
/// 商店的蛋界面
/// </summary>
public class ShopEggView : UIViewControllerWithCloseBtn
{
    public Transform ProductParent;//金蛋项目的父对象
    public Transform bgParent;//适配效果遮罩
    public GameObject productItemPrefab;//金蛋项目预制件
    public GameObject nextUIRoot;//用于充值金蛋的页面
    public Button BtnAddEgg;//添加金蛋的按钮
    public Button BtnYes;//确定
    public Button BtnNo; //返回
    public Button BtnSent; // 发送验证码
    public Button BtnAddnum;//加
    public Button BtnJianNum;//减
    public Text txt_num;  //充值页面的当前金蛋数
    public Text txt_send;//发送验证码上的字
    public InputField accInput;//账号输入（充值页面）
    public InputField passIpt; // 交易密码
    public InputField yzmIpt;//验证码输入（充值页面）
    public InputField numIpt;// num输入框

    /// <summary>
    /// Timestamp from Utils.DateTimeToTimestamp marking when the send button unlocks again; set to
    /// now plus 1800 seconds on a send, and set back to 0 on a rejected send or when the page
    /// closes.
    /// </summary>
    private int sentTime = 0;


    /// <summary>
    /// Queries ProductDesc again on every access, so each read returns the current product list.
    /// </summary>
    private List<ProductDesc> Products
    {
        get
        {
            return ProductDesc.GetProductInfosByPriceType();
        }
    }
    /// <summary>
    /// Created once in InitUi and reused on later calls.
    /// </summary>
    private ObjPool<ShopEggItemController> ProD_objPool;//金蛋物体池
    
    private ScrollRect _scroll;

    #region 按钮颜色替换
    //041-淡灰色的按钮背景（300*80）
    private string btn_hui = "Button_hui";
    // 027-灰绿色按钮
    private string btn_green = "Button_mid_green";

    // 034-淡黄色的按钮
    private string btn_yellow = "TY_Button_hy06";

    //032-淡黄转白色的按钮
    private string btn_yes = "TY_Button_hy05";
    #endregion
    private Vector3 temp = Vector3.zero;
    /// <summary>
    /// Holds the latest validation message, shared by BtnYesClick and SendClick; null or empty
    /// means the check passed.
    /// </summary>
    private string error = string.Empty;
    /// <summary>
    /// Copies the list's local y onto the background every frame so the mask follows scrolling.
    /// </summary>
    private void LateUpdate()
    {
        //验证背景跟随
        bgParent.localPosition = new Vector3(bgParent.localPosition.x, this.ProductParent.localPosition.y, bgParent.localPosition.z);
    }

    /// <summary>
    /// InitModel adds only products that are not already present, so calling this again does not
    /// duplicate items; the background y is reset to 0 to match a list at its start.
    /// </summary>
    public override void InitUi()
    {
        if (ProD_objPool == null)
        {
            ProD_objPool = new ObjPool<ShopEggItemController>(productItemPrefab, ProductParent);
        }
        InitModel();
        bgParent.localPosition = new Vector3(bgParent.localPosition.x, 0, bgParent.localPosition.z);
    }


    IEnumerator ReqSmsVerifyCode()
    {
        // The button is greyed and disabled before the request goes out, so further taps cannot
        // start a second send while it is pending.
        SetSprite(BtnSent.image, btn_hui);
        txt_send.text = "已发送";
        BtnSent.interactable = false;
        txt_send.GetComponent<Outline>().effectColor = new Color(103 / 255f, 103 / 255f, 103 / 255f);
        // 1800 seconds is a 30 minute lock; SetChangeTxte compares this deadline with simulated
        // server time.
        sentTime = Utils.DateTimeToTimestamp(DateTime.Now) + 1800;

        JsonData datas = new JsonData();
        datas["type"] = "message";
        datas["request"] = new JsonData();
        datas["request"]["shouji"] = this.accInput.text;
        datas["request"]["dt"] = "789123";
        string js1 = datas.ToJson();
        // The JSON text is appended directly after the configured base address and sent as a GET.
        string url = string.Format(Gconfig.instance["EggVoucher"].ToString() + "{0}", js1);
        Debug.LogFormat("ReqSmsVerifyCode:{0}", url);
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.Send();
        if (www.isNetworkError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debuger.Log("yifasong");
            // JsonUtility fills only the status and msg fields of SmsRetEgg; ret is checked for
            // null before status is read.
            SmsRetEgg ret = JsonUtility.FromJson<SmsRetEgg>(www.downloadHandler.text);
            Debuger.LogFormat("SmsRet:{0} time:{1}", www.downloadHandler.text, Time.time);
            if (ret != null && ret.status == "ok")
            {
                ToastManager.Instance.Show("发送短信成功请留意手机", TOAST_TYPE.landscape);
            }
            else
            {
                // Shows the server message, or the raw response when it could not be parsed, and
                // clears sentTime.
                ToastManager.Instance.Show(ret != null ? ret.msg : www.downloadHandler.text, TOAST_TYPE.landscape);
                sentTime = 0;
            }
            // The countdown starts after any reply, whether it was accepted or rejected.
            this.StartCoroutine(SetChangeTxte());
        }
        www.Dispose();
    }

    /// <summary>
    /// Sends the phone number, entered code and a fixed "no" field under type "message_v"; only a
    /// status of "ok" leads on to the confirmation prompt.
    /// </summary>
    IEnumerator ReqYanzhengCode()
    {

        JsonData datas = new JsonData();
        datas["type"] = "message_v";
        datas["request"] = new JsonData();
        datas["request"]["shouji"] = this.accInput.text;
        datas["request"]["dt"] = "789123";
        datas["request"]["yzm"] = this.yzmIpt.text;
        datas["request"]["no"] = "1";
        string js1 = datas.ToJson();
        string url = string.Format(Gconfig.instance["EggYanzheng"].ToString() + "{0}", js1);
        Debug.LogFormat("ReqSmsVerifyCode:{0}", Gconfig.instance["EggYanzheng"].ToString());
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.Send();
        if (www.isNetworkError)
        {
            Debug.Log(www.error);
        }
        else
        {
            SmsRetEgg ret = JsonUtility.FromJson<SmsRetEgg>(www.downloadHandler.text);
            Debug.LogFormat("SmsRet1:{0} Smsret.status:{1}", www.downloadHandler.text, ret.status);

            if (ret.status == "ok")
            {
                // On confirm the account is parsed as UInt64, the password and code as uint and
                // the amount as float; uint.Parse throws on non-digits or on values above
                // 4294967295. The cancel branch leaves the page open so the player can edit the
                // fields.
                MonoSingleton<PromptManager>.Instance.Show(
                    string.Format("确定充值 <color=#FF4B14>{0} </color>金蛋吗?",this.numIpt.text),
                    () =>
                    {
						// jidang code
						Account.baseCall.reqJiDangRecharge(UInt64.Parse(this.accInput.text),uint.Parse(passIpt.text), uint.Parse(this.yzmIpt.text), float.Parse(numIpt.text));
					},
                    () =>
                    {
                        //这里不关闭界面
                    }
                );
            }
            else
            {
                ToastManager.Instance.Show(ret.msg, TOAST_TYPE.landscape);
            }
        }
        www.Dispose();
    }
    /// <summary>
    /// Turns sentTime back into a DateTime so it can be compared with GameTimeManager's simulated
    /// server time.
    /// </summary>
    DateTime deadRankTimeLine
    {
        get
        {
            return Utils.TimestampToDateTime(this.sentTime);
        }
    }


    /// <summary>
    /// Ignored while the view is hidden; "成功" means success, and any other ret is reported as too
    /// few eggs.
    /// </summary>
    void OnBuyProductSuccessRespMsg(BuyProductSuccessRespMsg msg)
    {
        if (!isShow)
        {
            return;
        }

        if (msg.ret == "成功")
        {

            if (ItemDesc.GetItemDescByItemId(msg.buyType).ItemType == "种子")
            {
                ToastManager.Instance.ShowFormat("购买成功, 获得{0}个{1}", UICache.buyProductNumber, ItemDesc.GetItemDescByItemId(msg.buyType).ItemName);
            }
            else if (ItemDesc.GetItemDescByItemId(msg.buyType).ItemType == "化肥")
            {
                ToastManager.Instance.ShowFormat("购买成功, 获得{0}包{1}", UICache.buyProductNumber, ItemDesc.GetItemDescByItemId(msg.buyType).ItemName);
            }
            // This test starts a new if, so its else branch runs for every non-feed item, seeds
            // and fertilizer included; the switch then adds a toast only for buyType 1 or 110.
            if (ItemDesc.GetItemDescByItemId(msg.buyType).ItemType == "饲料")
            {
                ToastManager.Instance.ShowFormat("购买成功, 获得{0}包{1}", UICache.buyProductNumber, ItemDesc.GetItemDescByItemId(msg.buyType).ItemName);
            }
            else
            {
                switch (msg.buyType)
                {
                    case 1:
                        ToastManager.Instance.ShowFormat("兑换成功, 获得{0}游戏币", UICache.buyProductNumber);
                        Debuger.Log("最新金币数目" + UserInfo.instance.coins);
                        break;
                    case 110:
                        ToastManager.Instance.ShowFormat("购买成功, 获得{0}条凤凰链", UICache.buyProductNumber);
                        break;


                    default:
                        break;
                }
            }
        }
        else
        {
            ToastManager.Instance.Show("金蛋不足，请及时充值", TOAST_TYPE.landscape);
        }
    }

    // 金蛋充值页面显示
    void OnUpdateView(UpdataShopEggViewMsg msg)
    {
        // The amount is read from numIpt before BtnNoClick resets it to "1"; reversing these two
        // lines would always report 1.
        ToastManager.Instance.Show(string.Format("充值成功,获得{0}个金蛋", numIpt.text), TOAST_TYPE.landscape);
        BtnNoClick();
    }

    /// <summary>
    /// Re-checks every 0.8 seconds. Once server time reaches the deadline, it restores the button's
    /// text, outline and sprite and stops. Before that the label counts down only in the last 120
    /// seconds; for example, 95.6 seconds left shows "95". The deadline is taken from the local
    /// clock but compared with simulated server time, so any gap between the two clocks shifts when
    /// the button unlocks.
    /// </summary>
    IEnumerator SetChangeTxte()
    {
        while (true)
        {
            TimeSpan span = deadRankTimeLine - MonoSingleton<GameTimeManager>.Instance.simServerTime;
            if (MonoSingleton<GameTimeManager>.Instance.simServerTime >= deadRankTimeLine)
            {
                Debuger.Log("jiesu");
                this.BtnSent.interactable = true;
                this.txt_send.text = "发送验证码";
                txt_send.GetComponent<Outline>().effectColor = new Color(75 / 255f, 119 / 255f, 7 / 255f);
                SetSprite(BtnSent.image, btn_green);
                yield break;
            }
            else
            {
                if (span.TotalSeconds <= 120)
                {
                    this.txt_send.text = string.Format("{0}", (int)span.TotalSeconds);
                }
            }
            yield return Yield.GetYieldForSeconds(0.8f);
        }
    }


    //金蛋充值页面，数量输入监听
    /// <summary>
    /// 数量改变监听
    /// </summary>
    /// <param name="num"></param>
    void numIptChanged(string num)
    {
        // Empty or non-numeric text leaves the minus button as it is.
        if (string.IsNullOrEmpty(num))
        {
            return;
        }

        float value;
        if (!float.TryParse(num, out value))
        {
            return;
        }

        // Below 2, one more decrement would go under 1, so minus is disabled; for example, 1.5
        // disables it and 2 enables it.
        if (value < 2)
        {
            SetSprite(BtnJianNum.image, btn_yellow);
            BtnJianNum.interactable = false;
        }
        else
        {
            SetSprite(BtnJianNum.image, btn_yes);
            BtnJianNum.interactable = true;

        }

    }

    /// <summary>
    /// //提交结束后监听
    /// </summary>
    /// <param name="num"></param>
    void numFild(string num)
    {
        // Runs when editing ends. Empty or non-numeric input resets the amount to "1", and
        // anything else is rewritten with two decimals, for example "3.456" becomes "3.46".
        Debuger.Log("num=" + num);
        if (string.IsNullOrEmpty(num))
        {
           ToastManager.Instance.Show("数量不可为空", TOAST_TYPE.landscape);
            numIpt.text = "1";
            return;
        }

        float value;
        if (!float.TryParse(num, out value))
        {
            numIpt.text = "1";
            return;
        }

        // Setting text from code also fires onValueChanged, so numIptChanged updates the minus
        // button again.
        numIpt.text = value.ToString("f2");

        // Exact zero is replaced by 1; negative values fall into the value < 2 branch and are
        // kept.
        if (value == 0.00f)
        {
            ToastManager.Instance.Show("数量不可为零", TOAST_TYPE.landscape);
            numIpt.text = "1";
        }
        else if (value < 2)
        {
            SetSprite(BtnJianNum.image, btn_yellow);
            BtnJianNum.interactable = false;
        }
        else
        {
            SetSprite(BtnJianNum.image, btn_yes);
            BtnJianNum.interactable = true;

        }
        Debug.Log("numIpt=" + numIpt.text);
    }


    #region 添加方法

    /// <summary>
    /// Refreshes the egg count and resets the amount to 1; minus starts disabled because 1 is below
    /// 2.
    /// </summary>
    public void Show(ShowShopEggViewMsg msg)
    {
        Show();
        this.txt_num.text = UserInfo.instance.eggs.ToString();
        this.numIpt.text = "1";
        BtnJianNum.interactable = false;
    }

    /// <summary>
    /// 生成金蛋项目
    /// </summary>
    void InitModel()
    {
        this.Products.ForEach((info) =>
        {
            // Skipping products whose ID already has a model keeps repeated InitUi calls from
            // adding duplicates.
            if (!ProductModel.All.Exists(model => model.ID == info.ID))
            {
                ProductModel model = new ProductModel(info);
                ShopEggItemController view = ProD_objPool.GetElement(false);
                // Each new view is moved to the end, so items appear in product-list order.
                view.transform.SetAsLastSibling();
                view.BindModel(model);
                model.NotifyChange(NotifyViewType.show);
            }
        });
    }

    void BtnAddNumClick()
    {
        // float.Parse throws if the field holds non-numeric text.
        this.numIpt.text = (float.Parse(this.numIpt.text) + 1).ToString();
    }

    void BtnJianNumClick()
    {
        // Only reachable while minus is interactable, which numIptChanged allows when the amount
        // is 2 or more.
        this.numIpt.text = (float.Parse(this.numIpt.text) - 1).ToString();
    }

    void BtnAddEggClick()
    {
        nextUIRoot.SetActive(true);
        // Opening the page always sets the send button back to its green sprite.
        SetSprite(BtnSent.image, btn_green);
    }

    void BtnYesClick()
    {
        // Checks run in order: account, then password, then code, and only the first failure is
        // shown.
        error = GetAccountIpt();
        if (!string.IsNullOrEmpty(error))
        {
            ToastManager.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }
        error = GetPossIpt();
        if (!string.IsNullOrEmpty(error))
        {
            ToastManager.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }
        error = GetsmsVerifyCodeIpt();
        if (!string.IsNullOrEmpty(error))
        {
            ToastManager.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }

        this.StartCoroutine(ReqYanzhengCode());
    }

    public override void Hide()
    {
        nextUIRoot.SetActive(false);
        // A normalized position of 1 puts the list back at its top for the next open.
        scroll.verticalNormalizedPosition = 1;
        base.Hide();
    }

    ScrollRect scroll
    {
        get
        {
            if (_scroll == null)
            {
                // Looks up the ScrollRect two levels above the item parent, once, and caches it.
                _scroll = this.ProductParent.parent.parent.GetComponent<ScrollRect>();
            }
            return _scroll;
        }
    }

    void BtnNoClick()
    {
        nextUIRoot.SetActive(false);
        // Clearing sentTime and calling StopAllCoroutines ends the countdown and any pending
        // request, so a reply that arrives later is not handled.
        this.sentTime = 0;
        this.txt_send.text = "发送验证码";
        BtnSent.interactable = true;
        txt_send.GetComponent<Outline>().effectColor = new Color(75 / 255f, 119 / 255f, 7 / 255f);
        accInput.text = string.Empty;
        passIpt.text = string.Empty;
        numIpt.text = "1";
        yzmIpt.text = string.Empty;
        this.StopAllCoroutines();
    }

    void SendClick()
    {
        error = null;
        Debuger.Log("账号长度：" + accInput.text.Length);
        // Only length is checked here: any 11 characters pass, an empty field gets its own message
        // and every other length is reported as an unknown number.
        if (accInput.text.Length != 11)
        {
            if (string.IsNullOrEmpty(accInput.text))
            {
                error = "账号不能为空";
            }
            else
            {
                error = "此号码不存在";
            }
        }
        if (!string.IsNullOrEmpty(error))
        {
            ToastManager.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }
        this.StartCoroutine(ReqSmsVerifyCode());
    }

    /// <summary>
    /// 账户完整性验证
    /// </summary>
    /// <returns></returns>
    string GetAccountIpt()
    {
        string error = null;
        // Returns null when the text is exactly 11 characters long.
        if (accInput.text.Length != 11)
        {
            if (string.IsNullOrEmpty(accInput.text))
            {
                error = "账号不可为空";
            }
            else
            {
                error = "输入的手机号不正确";
            }
            return error;
        }
        return error;
    }

    string GetPossIpt()
    {
        string error = null;
        if (string.IsNullOrEmpty(passIpt.text))
        {
            return error = "交易密码不可为空";
        }
        // A password shorter than 6 characters is also cleared from the field.
        if (passIpt.text.Length < 6)
        {
            error = "交易密码不能少于6位";
            passIpt.text = string.Empty;
            return error;
        }
        return error;
    }

    /// <summary>
    /// 验证码完整性验证
    /// </summary>
    /// <returns></returns>
    string GetsmsVerifyCodeIpt()
    {
        string error = null;
        // Only checks that a code was entered; ReqYanzhengCode has the server check its value.
        if (string.IsNullOrEmpty(yzmIpt.text))
        {
            return error = "验证码不可为空";
        }
        return error;
    }

    #endregion


    /// <summary>
    /// Each listener added here is removed in OnDisable, so handlers are not doubled when the view
    /// is enabled again.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(BtnAddEgg, BtnAddEggClick);
        AddButtonListener(BtnYes, BtnYesClick);
        AddButtonListener(BtnNo, BtnNoClick);
        AddButtonListener(BtnSent, SendClick);
        BtnAddnum.onClick.AddListener(BtnAddNumClick);
        BtnJianNum.onClick.AddListener(BtnJianNumClick);
        AddListener<ShowShopEggViewMsg>(Show);
        AddListener<BuyProductSuccessRespMsg>(OnBuyProductSuccessRespMsg);
        AddListener<UpdataShopEggViewMsg>(OnUpdateView);


        numIpt.onEndEdit.AddListener(numFild);
        numIpt.onValueChanged.AddListener(numIptChanged);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(BtnAddEgg, BtnAddEggClick);
        RemoveButtonListener(BtnYes, BtnYesClick);
        RemoveButtonListener(BtnNo, BtnNoClick);
        RemoveButtonListener(BtnSent, SendClick);
        BtnAddnum.onClick.RemoveListener(BtnAddNumClick);
        BtnJianNum.onClick.RemoveListener(BtnJianNumClick);
        numIpt.onEndEdit.RemoveListener(numFild);
        RemoveListener<ShowShopEggViewMsg>(Show);
        RemoveListener<BuyProductSuccessRespMsg>(OnBuyProductSuccessRespMsg);
        RemoveListener<UpdataShopEggViewMsg>(OnUpdateView);
        numIpt.onValueChanged.RemoveListener(numIptChanged);
    }

}

/// <summary>
/// Response shape for JsonUtility: status "ok" means accepted, and msg carries the server's text;
/// keys missing from the reply leave the fields null.
/// </summary>
class SmsRetEgg
{
    public string status = null;
    public string msg = null;
}
