/*
 * Runs the forgot-password screen: the user enters an 11-character phone account, requests an SMS
 * code, then submits the code with a new password. Local checks run first and show the first
 * failure as a toast. Only then does a coroutine send the network request. The SMS request is a
 * GET with the account appended to the configured "ForgetPass" URL, and success starts a
 * 300-second resend countdown on the send button. The shared counter num drives that countdown and
 * also marks the code as expired at zero. A successful reset hands the account and new password to
 * the login view through ShowLoginMsg and hides this view.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;
using UnityEngine.Networking;
using CoreFramework;


public class ForgetView : UIViewController
{
    public InputField accInput;//账号输入
    public InputField newPwdInput;//密码输入
    public InputField smsVerifyCodeInput;//短信验证码输入

    public Button confirmBtn;//确认修改
    public Button SendBtn;//发送验证码
    public Button BackBtn;//返回登录

    string btn_hui   = "Button_hui";
    string btn_green = "Button_mid_green";

    public Text SendTxt;
    /// <summary>
    /// Seconds left on the resend countdown. It starts at 300, so a code only counts as expired
    /// once a full countdown has reached 0.
    /// </summary>
    int num = 300;
    string error;

    /// <summary>
    /// Clears all three inputs each time the view opens and moves it to the last sibling so it
    /// draws above the other UI.
    /// </summary>
    public void Show(ShowForgetViewMsg msg)
    {
        base.Show();

        this.accInput.text = string.Empty;
        this.newPwdInput.text = string.Empty;
        this.smsVerifyCodeInput.text = string.Empty;

        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Checks the fields in order: account, then SMS code, then password. It stops at the first
    /// failure, so only one toast appears per click.
    /// </summary>
    private void confirmBtnClick()
    {
        error = this.GetAccountIpt();
        if (!string.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);

            return ;
        }

        error = GetsmsVerifyCodeIpt();
        if (!string.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }

        //安全验证: 密码六位以上 数字、大小、下划线
        error = GetPossIpt();
        if (!string.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }

        StartCoroutine(OnResetPass());
    }

    /// <summary>
    /// Repeats the account-length check from GetAccountIpt. For example, an empty field gives
    /// "account cannot be empty" and a 10-digit entry gives "phone number incorrect".
    /// </summary>
    void SendBtnClick()
    {
        error = null;

        Debuger.Log("账号长度：" + this.accInput.text.Length);

        if (this.accInput.text.Length != 11)
        {
            if (string.IsNullOrEmpty(this.accInput.text))
            {
                error = "账号不可为空";
            }
            else
            {
                error = "输入的手机号不正确";
            }
        }

        if (!string.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }

        StartCoroutine(ReqSmsVerifyCode());
    }

    /// <summary>
    /// Runs the same countdown as the success branch of ReqSmsVerifyCode. Each pass shows num,
    /// decrements it and waits a second, so the label reads 300 down to 1 before resetting at 0.
    /// </summary>
    IEnumerator ChangeSendBtn()
    {
        SetSprite(SendBtn.GetComponent<Image>(), btn_hui);
        SendBtn.interactable = false;
        SendTxt.GetComponent<Outline>().enabled = false;
        num = 300;
        // The loop ends as soon as something sets SendBtn.interactable to true, either the num ==
        // 0 branch or BackBtnClick.
        while (!SendBtn.interactable)
        {
            SendTxt.text =  num.ToString()+ "后重发";
            num--;
            yield return Utils.Yield.GetYieldForSeconds(1);

            if (num == 0)
            {
                SendTxt.text = "发送验证码";
                SendBtn.interactable = true;
                SetSprite(SendBtn.GetComponent<Image>(), btn_green);
                SendTxt.GetComponent<Outline>().enabled = true;
            }
        }

    }

    /// <summary>
    /// Restores the send button immediately. A running countdown loop exits after its current
    /// one-second wait, but num keeps the value it had reached.
    /// </summary>
    void BackBtnClick()
    {
        SendTxt.text = "发送验证码";
        SendBtn.interactable = true;
        SetSprite(SendBtn.GetComponent<Image>(), btn_green);
        SendTxt.GetComponent<Outline>().enabled = true;
        this.Hide();
    }

    #region 输出监控
    private string GetAccountIpt()
    {
        string error = null;
        // Only the length is checked, so any 11 characters pass here.
        if (this.accInput.text.Length != 11)
        {
            if (string.IsNullOrEmpty(this.accInput.text))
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

    //密码正确性判断
    private string GetPossIpt()
    {
        string error = null;
        if (string.IsNullOrEmpty(this.newPwdInput.text))
        {
            return error = "新密码不可为空";
        }

        if (this.newPwdInput.text.Length < 6)
        {
            error = "密码不得少于6位字符";
            // A too-short password is wiped, so the user retypes it from scratch.
            newPwdInput.text = string.Empty;
            return error;
        }
        //判断密码是否有非法字符
        if(!GameTool.IsNumberAndWord(newPwdInput.text))
        {
            return error = "密码只能输入字母、数字、下划线"; 
        }
        return error;
    }

    private string GetsmsVerifyCodeIpt()
    {
        string error = null;
        // num reaches 0 only when a 300-second countdown finishes. A request made after that
        // countdown resets num to 300 and clears the expiry.
        if(num == 0)
        {
            return error = "验证码已过期";
        }
        if (string.IsNullOrEmpty(this.smsVerifyCodeInput.text))
        {
            return error = "验证码不可为空";
        }
        return error;
    }
    #endregion

    #region 协程
    private IEnumerator ReqSmsVerifyCode()
    {

        TMessage.Notify<ShowComunicationSpinMsg>();
        // The account is saved locally before the request, whether or not the request succeeds.
        GameService.data.userAccount = this.accInput.text;
        GameService.data.Save();
        //准备数据
        string url = string.Format(Gconfig.instance["ForgetPass"].ToString()+ "{0}",GameService.data.userAccount);
        Debuger.LogFormat("ReqSmsVerifyCode:{0}", url);

        // 发送网络请求
        UnityWebRequest www = UnityWebRequest.Get(url);

        yield return www.Send();
        TMessage.Notify<HideComunicationSpinMsg>();

        // On a network or HTTP error only a log line is written. No toast is shown and the button
        // stays usable.
        if (www.isNetworkError || www.isHttpError)
        {
            Debuger.Log(www.error);
            www.Dispose();
        }
        else
        {
            SmsRet smsRet = JsonUtility.FromJson<SmsRet>(www.downloadHandler.text);
            Debuger.LogFormat("SmsRet:{0} time:{1}", www.downloadHandler.text,Time.time);
            www.Dispose();
            // The server's message is toasted for every parsed reply, including failures. Only
            // status 1 locks the button.
            UIViewSingleton<ToastManager>.Instance.Show(smsRet.error, TOAST_TYPE.landscape);
            if (smsRet.status == 1)
            {
                SetSprite(SendBtn.GetComponent<Image>(), btn_hui);
                SendBtn.interactable = false;
                num = 300;
                SendTxt.GetComponent<Outline>().enabled = false;
                // The countdown runs inside this request coroutine, so it lives as long as the
                // coroutine does.
                while (!SendBtn.interactable)
                {
                    SendTxt.text = num.ToString() + "后重发";
                    num--;
                    yield return Utils.Yield.GetYieldForSeconds(1);

                    if (num == 0)
                    {
                        SendTxt.text = "发送验证码";
                        SendBtn.interactable = true;
                        SetSprite(SendBtn.GetComponent<Image>(), btn_green);
                        SendTxt.GetComponent<Outline>().enabled = true;
                    }
                }
            }
        }
    }

    #endregion

    private IEnumerator OnResetPass()
    {
        TMessage.Notify<ShowComunicationSpinMsg>();
        //准备数据
        string url = Gconfig.instance["ResetPass"].ToString();
        // The form field names account, code and newpasswd are what this POST sends to the
        // "ResetPass" URL.
        WWWForm form = new WWWForm();
        form.AddField("account", this.accInput.text);
        form.AddField("code", this.smsVerifyCodeInput.text);
        form.AddField("newpasswd", this.newPwdInput.text);

        UnityWebRequest www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        TMessage.Notify<HideComunicationSpinMsg>();

        if (www.isNetworkError || www.isHttpError)
        {
            Debuger.Log(www.error);
            www.Dispose();
            yield break;
        }

        SmsRegisiter smsRet = JsonUtility.FromJson<SmsRegisiter>(www.downloadHandler.text);
        Debuger.LogFormat("SmsRet:{0} time:{1}", www.downloadHandler.text, Time.time);
        www.Dispose();

        // Swaps "重置" (reset) for "修改" (modify) in the server's message before it is shown.
        if (!string.IsNullOrEmpty(smsRet.error) && smsRet.error.Contains("重置"))
        {
            smsRet.error = smsRet.error.Replace("重置", "修改");
        }

        UIViewSingleton<ToastManager>.Instance.Show(smsRet.error, TOAST_TYPE.landscape);

        if (smsRet.status == 1)
        {
            // Waits one second so the success toast is visible before this view hands off to
            // login.
            yield return Utils.Yield.GetYieldForSeconds(1);
            Debuger.Log("新密码已设置");
            // Passes the account and new password to the login view.
            TMessage.Notify<ShowLoginMsg>(new ShowLoginMsg()
            {
                account = this.accInput.text,
                passwd = this.newPwdInput.text,
            });

            //跳出当前页面
            ResetPassSucOpt();
        }
    }

    private void ResetPassSucOpt()
    {
        this.Hide();
    }

    #region 生命周期
    /// <summary>
    /// OnDisable mirrors these subscriptions one for one, so toggling the view never stacks
    /// duplicate handlers.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        this.AddListener<ShowForgetViewMsg>(Show);
        AddButtonListener(confirmBtn, confirmBtnClick);
        AddButtonListener(SendBtn, SendBtnClick);
        AddButtonListener(BackBtn, BackBtnClick);
        EventTriggerListener.Get(accInput.gameObject).onClick+= GameTool.playBttonMus;
        EventTriggerListener.Get(newPwdInput.gameObject).onClick += GameTool.playBttonMus;
        EventTriggerListener.Get(smsVerifyCodeInput.gameObject).onClick += GameTool.playBttonMus;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        this.RemoveListener<ShowForgetViewMsg>(Show);
        RemoveButtonListener(confirmBtn, confirmBtnClick);
        RemoveButtonListener(SendBtn, SendBtnClick);
        RemoveButtonListener(BackBtn, BackBtnClick);
        EventTriggerListener.Get(accInput.gameObject).onClick -= GameTool.playBttonMus;
        EventTriggerListener.Get(newPwdInput.gameObject).onClick -= GameTool.playBttonMus;
        EventTriggerListener.Get(smsVerifyCodeInput.gameObject).onClick -= GameTool.playBttonMus;
    }
    #endregion

}
