/*
 * Runs the payment choice panel for buying an egg product. ShowPayPanelMsg opens it and stores the
 * model. The WeChat button asks the server for a recharge order and shows a spinner. The
 * GetOrderInfo reply hides the spinner and either passes the payment fields to the Java-side
 * WechatPay method or shows the error text. The mask button and HidePayPanelMsg close the panel,
 * the Alipay button only shows a toast, and all listeners are bound in OnEnable and unbound in
 * OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;
using KBEngine;
using CoreFramework;

public class PayPanel : UIViewController {
    public Button maskBut;
    public Button weixinBtn;
    public Button zhifubaoBtn;

    public BuyEggModel info;

    public PayPanel() {

    }


    /// <summary>
    /// A null message is ignored; otherwise the panel is shown and msg.model is kept for the order
    /// request.
    /// </summary>
    public void Show(ShowPayPanelMsg msg) {
        if(msg == null)
            return;

        base.Show();
        info = msg.model;

    }

    private void maskBtnClick() {
        base.Hide();
    }


    private void Hide(HidePayPanelMsg msg) {
        base.Hide();
    }
    private void weixinBtnClick() {
        // Requests an order for the stored item id with 0 as the second argument; the result comes
        // back later as GetOrderInfo.
        Account.baseCall.bags.reqRechargeOrder(info.ID, 0);
        TMessage.Notify<ShowComunicationSpinMsg>(null , true);
    }

    private SmsNorririaPay payNorriRia;

    private void zhifubaoBtnClick() {
        ToastManager.Instance.Show("目前尚未开通支付宝支付" , TOAST_TYPE.landscape , false /*不需吐司提示网络状态*/);
    }

    /// <summary>
    /// Expects JSON with code and info, where code 1 means info.pay_info holds the payment fields;
    /// int.Parse throws if code is not integer text.
    /// </summary>
    private void OrderInfo(GetOrderInfo msg) {
        TMessage.Notify<HideComunicationSpinMsg>(null , true);

        JsonData json = JsonMapper.ToObject(msg.str);

        if(int.Parse(json["code"].ToString()) == 1) {
            // Arguments go to the Java side as strings in the order appid, partnerid, prepayid,
            // nonce_str, timestamp, sign.
            Utils.currentActivity.Call("WechatPay" , new object[]{
                   json["info"]["pay_info"]["appid"].ToString(),
                   json["info"]["pay_info"]["partnerid"].ToString(), // partnerid
                   json["info"]["pay_info"]["prepayid"].ToString(), // prepayid
                   json["info"]["pay_info"]["nonce_str"].ToString(), // noncestr
                   json["info"]["pay_info"]["timestamp"].ToString(), // timestamp
                   json["info"]["pay_info"]["sign"].ToString()
            } );

        }
        else {

            // For any other code, info is read as the message text for the toast.
            ToastManager.Instance.Show(json["info"].ToString() , TOAST_TYPE.landscape , false);
        }
    }

    #region union
    protected override void OnEnable() {
        base.OnEnable();
        AddButtonListener(maskBut , maskBtnClick);
        AddButtonListener(weixinBtn , weixinBtnClick);
        AddButtonListener(zhifubaoBtn , zhifubaoBtnClick);
        this.AddListener<ShowPayPanelMsg>(Show);
        this.AddListener<GetOrderInfo>(OrderInfo);
        this.AddListener<HidePayPanelMsg>(Hide);
    }

    protected override void OnDisable() {
        base.OnDisable();
        RemoveButtonListener(maskBut , maskBtnClick);
        RemoveButtonListener(weixinBtn , weixinBtnClick);
        RemoveButtonListener(zhifubaoBtn , zhifubaoBtnClick);
        this.RemoveListener<ShowPayPanelMsg>(Show);
        this.RemoveListener<GetOrderInfo>(OrderInfo);
        this.RemoveListener<HidePayPanelMsg>(Hide);
    } 
    #endregion
}

class SmsNorririaPay {
    public int status;
    public string content;
    public string error;
}
