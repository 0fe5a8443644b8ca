/*
 * Drives a two-page phone registration form: the first page takes an 11-character account, a login
 * password and an SMS code, and the second takes a payment password. SendClick asks the configured
 * register URL for a code and, on status 1, locks the send button for a 300-second countdown kept
 * in num. NextClick validates the first page and posts the account and code to the OnCoad
 * endpoint, opening the second page only on status 1. RegisiterClick validates the payment
 * password and posts all fields to sendRegister; on success it waits a second, sends ShowLoginMsg
 * and hides the view.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using CoreFramework;

using UnityEngine.Networking;

public class RegisiterView : UIViewController
{
    public InputField accInput;
    public InputField pwdInput;
    public InputField pwdConfirmInput;
    public InputField smsVerifyCodeInput;
    public InputField PayPassIpt;
    public InputField PayConfirmPasswordIpt;

    public Button SendBtn;
    public Button NextBtn;
    public Button firstBackBtn;
    public Button NextBackBtn;

    public Button RegisiterBtn;
    public Toggle protocolTgl;
    public Text SendTxt;
    public GameObject FirstRoot;
    public GameObject NextRoot;
    private SmsRegisiter smsRegisiter;
    

    /// <summary>
    /// Seconds left on the resend countdown. It starts at 300, so the code check passes before any
    /// send. Once a countdown runs out it stays at 0, which GetsmsVerifyCodeIpt reports as an
    /// expired code until another send restarts it.
    /// </summary>
    private int num = 300;

    /// <summary>
    /// Sprite names for SetSprite: btn_hui marks a locked button, btn_green an enabled send or next
    /// button.
    /// </summary>
    string btn_hui = "Button_hui";
    string btn_green = "Button_mid_green";
    string btn_ore = "Button_big-orange";
    private string error;
    /// <summary>
    /// Every listener added here is removed in OnDisable, so enabling the view again does not
    /// register any handler twice.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowRegisiterViewMsg>(Show);
        AddButtonListener(firstBackBtn, backClick);
        AddButtonListener(NextBtn, NextClick);
        AddButtonListener(SendBtn, SendClick);
        AddButtonListener(NextBackBtn, NextBackBtnClick);
        AddButtonListener(RegisiterBtn, RegisiterClick);
        protocolTgl.onValueChanged.AddListener(protocolChange);

        EventTriggerListener.Get(accInput.gameObject).onClick += GameTool.playBttonMus;
        EventTriggerListener.Get(pwdInput.gameObject).onClick += GameTool.playBttonMus;
        EventTriggerListener.Get(pwdConfirmInput.gameObject).onClick += GameTool.playBttonMus;
        EventTriggerListener.Get(smsVerifyCodeInput.gameObject).onClick += GameTool.playBttonMus;
        EventTriggerListener.Get(PayPassIpt.gameObject).onClick += GameTool.playBttonMus;
        EventTriggerListener.Get(PayConfirmPasswordIpt.gameObject).onClick += GameTool.playBttonMus;
        
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowRegisiterViewMsg>(Show);
        RemoveButtonListener(firstBackBtn, backClick);
        RemoveButtonListener(NextBtn, NextClick);
        RemoveButtonListener(SendBtn, SendClick);
        RemoveButtonListener(NextBackBtn, NextBackBtnClick);
        RemoveButtonListener(RegisiterBtn, RegisiterClick);
        protocolTgl.onValueChanged.RemoveListener(protocolChange);

        EventTriggerListener.Get(accInput.gameObject).onClick -= GameTool.playBttonMus;
        EventTriggerListener.Get(pwdInput.gameObject).onClick -= GameTool.playBttonMus;
        EventTriggerListener.Get(pwdConfirmInput.gameObject).onClick -= GameTool.playBttonMus;
        EventTriggerListener.Get(smsVerifyCodeInput.gameObject).onClick -= GameTool.playBttonMus;
        EventTriggerListener.Get(PayPassIpt.gameObject).onClick -= GameTool.playBttonMus;
        EventTriggerListener.Get(PayConfirmPasswordIpt.gameObject).onClick -= GameTool.playBttonMus;

    }

    /// <summary>
    /// Clears the account, password and code fields but not the payment fields, returns to the
    /// first page, and moves the view last among its siblings so it draws above them.
    /// </summary>
    public void Show(ShowRegisiterViewMsg msg)
    {
        base.Show();
        accInput.text = String.Empty;
        pwdInput.text = String.Empty;
        pwdConfirmInput.text = String.Empty;
        smsVerifyCodeInput.text = String.Empty;
        FirstRoot.SetActive(true);
        NextRoot.SetActive(false);
        transform.SetAsLastSibling();
        
    }
    private void SendClick()
    {
        // Resetting error first keeps a message from an earlier click from blocking this one.
        error = null;
        Debuger.Log("账号长度："+accInput.text.Length);
        // Only the length is checked, so any 11-character input goes on to the request. An empty
        // field and a wrong length get different toasts.
        if (accInput.text.Length != 11)
        {
            if (String.IsNullOrEmpty(accInput.text))
            {
                error = "账号不能为空";
            }
            else
            {
                error = "此号码不存在";
            }
        }
        if (!String.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }
        StartCoroutine(ReqSmsVerifyCode());
    }
    /// <summary>
    /// Starting at 300, the text counts down from 300 to 1, one second apart. After the last wait
    /// num is 0, the button turns green and interactable again, and the loop ends because its
    /// condition tests interactable.
    /// </summary>
    IEnumerator ChangeSendBtn()
    {
        SetSprite(SendBtn.GetComponent<Image>(), btn_hui);
        SendBtn.interactable = false;

        SendTxt.GetComponent<Outline>().enabled = false;
        num = 300;
        while (SendBtn.interactable==false)
        {
            SendTxt.text = num + "后重发";
            num -- ;
            yield return Utils.Yield.GetYieldForSeconds(1.0f);
            if (num==0)
            {
                SendTxt.text = "发送验证码";
                SendBtn.interactable = true;
                SetSprite(SendBtn.GetComponent<Image>(), btn_green);
                SendTxt.GetComponent<Outline>().enabled = true;

            }
        }
    }
    /// <summary>
    /// The checks run in the order account, password, SMS code. The first failure is toasted and
    /// stops the click, and the server check starts only when all three pass.
    /// </summary>
    private void NextClick()
    {
        error = GetAccountIpt();
        if (!String.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }
        error = GetPossIpt();
        if (!String.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }
        error = GetsmsVerifyCodeIpt();
        if (!String.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }
        StartCoroutine(OnIsSecurityCode());
        
    }

    /// <summary>
    /// Making the send button interactable also ends a countdown loop that is still running, since
    /// that loop continues only while the button is locked. num keeps whatever value it had
    /// reached.
    /// </summary>
    private void backClick()
    {
        SendTxt.text = "发送验证码";
        SendBtn.interactable = true;
        SendTxt.GetComponent<Outline>().enabled = true;
        SetSprite(SendBtn.GetComponent<Image>(), btn_green);
        Hide();
    }

    /// <summary>
    /// Unticking the protocol toggle greys and locks NextBtn, so the first page can only advance
    /// while the agreement is ticked.
    /// </summary>
    private void protocolChange(bool ison)
    {
        GameTool.playBttonMus();
        if (!ison)
        {
            SetSprite(NextBtn.GetComponent<Image>(), btn_hui);
            NextBtn.interactable = false;
        }
        else
        {
            SetSprite(NextBtn.GetComponent<Image>(), btn_green);
            NextBtn.interactable = true;
        }
    }

    private void RegisiterClick()
    {
        error = GetPayPossIpt();
        if (!String.IsNullOrEmpty(error))
        {
            UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape);
            return;
        }
        StartCoroutine(ReqRegisterInfo());
    }

    private void NextBackBtnClick()
    {
        FirstRoot.SetActive(true);
        NextRoot.SetActive(false);
    }

    /// <summary>
    /// Returns null for exactly 11 characters; otherwise it returns a message that tells an empty
    /// field from a wrong length.
    /// </summary>
    private string GetAccountIpt()
    {
        string errcode = null;
        if (accInput.text.Length != 11)
        {
            if (String.IsNullOrEmpty(accInput.text))
            {
                errcode = "账号不可为空";
            }
            else
            {
                errcode = "输入的手机号不正确";
            }
            return errcode;
        }
        return errcode;
    }
    /// <summary>
    /// The checks run in order: empty, shorter than 6, characters rejected by
    /// GameTool.IsNumberAndWord, then mismatch with the confirmation. Only the length and mismatch
    /// failures clear both fields; for example, "abc12" empties both.
    /// </summary>
    private string GetPossIpt()
    {
        string errcode = null;

        if (String.IsNullOrEmpty(pwdInput.text))
        {
            return errcode = "密码不可为空"; }
        if (pwdInput.text.Length < 6)
        {
            errcode = "密码位数不能小于6";
            pwdInput.text = String.Empty;
            pwdConfirmInput.text = String.Empty;
            return errcode;
        }
        if (!GameTool.IsNumberAndWord(pwdInput.text))
        {
            return errcode = "密码只能输入字母、数字、下划线";
        }
        if (pwdConfirmInput.text != pwdInput.text)
        {
            errcode = "两次密码不相同";
            pwdInput.text = String.Empty;
            pwdConfirmInput.text = String.Empty;
            return errcode;
        }
        return errcode;
    }
    /// <summary>
    /// num is 0 only after a full countdown has finished, so a code older than 300 seconds is
    /// refused before the empty check.
    /// </summary>
    private string GetsmsVerifyCodeIpt()
    {
        string errcode = null;
        if (num==0)
        {
            return errcode = "验证码已过期";
        }
        if (String.IsNullOrEmpty(smsVerifyCodeInput.text))
        {
            return  errcode = "验证码不可为空"; }
        return errcode;
    }
    /// <summary>
    /// Uses the same order as GetPossIpt but without the character-set check. The length and
    /// mismatch failures clear both payment fields.
    /// </summary>
    private string GetPayPossIpt()
    {
        string errcode = null;
        if (String.IsNullOrEmpty(PayPassIpt.text))
        {
            return errcode = "密码不可为空"; }
        if (PayPassIpt.text.Length < 6)
        {
            errcode = "密码位数不能小于6";
            PayPassIpt.text = String.Empty;
            PayConfirmPasswordIpt.text = String.Empty;
            return errcode;
        }
        if (PayConfirmPasswordIpt.text != PayPassIpt.text)
        {
            errcode = "两次密码不相同";
            PayPassIpt.text = String.Empty;
            PayConfirmPasswordIpt.text = String.Empty;
            return errcode;
        }
        return errcode;
    }
    /// <summary>
    /// Saves the account into GameService.data, then sends a GET with the account appended to the
    /// register URL. A network error is only logged. Otherwise the server's error text is toasted
    /// whatever the status, and status 1 runs the countdown inline, so this coroutine lasts until
    /// the button unlocks.
    /// </summary>
    IEnumerator ReqSmsVerifyCode()
    {
        TMessage.Notify<ShowComunicationSpinMsg>(null);

        GameService.data.userAccount = accInput.text;
        GameService.data.Save();
        var url=string.Format(Gconfig.instance["register"].ToString() + "{0}", GameService.data.userAccount);
       

        Debuger.LogFormat("ReqSmsVerifyCode:{0}",url);
        var www = UnityWebRequest.Get(url);
        yield return www.Send();

        TMessage.Notify<HideComunicationSpinMsg>(null);

        if (www.isNetworkError)
        {
            Debuger.Log(www.error);
        }
        else
        {
            var ret = JsonUtility.FromJson<SmsRet>(www.downloadHandler.text);
            Debuger.LogFormat("SmsRet:{0} time:{1}", www.downloadHandler.text, Time.time);
            UIViewSingleton<ToastManager>.Instance.Show(ret.error, TOAST_TYPE.landscape);
            if (ret.status == 1)
            {
                SetSprite(SendBtn.GetComponent<Image>(), btn_hui);
                SendBtn.interactable = false;
                num = 300;
                SendTxt.GetComponent<Outline>().enabled = false;
                while (SendBtn.interactable == false)
                {
                    SendTxt.text = num + "后重发";
                    num--;
                    yield return Utils.Yield.GetYieldForSeconds(1.0f);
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
    /// <summary>
    /// Any status other than 1 toasts the server's error. On status 1 the success toast gets one
    /// second before ShowLoginMsg passes on the account and password and the view hides.
    /// </summary>
    IEnumerator ReqRegisterInfo()
    {
        TMessage.Notify<ShowComunicationSpinMsg>(null);

        var url = Gconfig.instance["sendRegister"].ToString();
        WWWForm form = new WWWForm();
        Debuger.Log("account"+accInput.text);
        form.AddField("account", accInput.text);
        form.AddField("passwd", pwdInput.text);
        form.AddField("tradepwd", PayPassIpt.text);
        form.AddField("smscode", smsVerifyCodeInput.text);
        form.AddField("regist_type", "android");
        form.AddField("regist_app", "norriria1.1.3");
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        TMessage.Notify<HideComunicationSpinMsg>(null);
        smsRegisiter = JsonUtility.FromJson<SmsRegisiter>(www.downloadHandler.text);
        Debuger.LogFormat("smsRegisiter:{0} time:{1}", www.downloadHandler.text, Time.time);
        if (smsRegisiter.status != 1)
        {
            UIViewSingleton<ToastManager>.Instance.Show(smsRegisiter.error, TOAST_TYPE.landscape);
        }
        else
        {
            UIViewSingleton<ToastManager>.Instance.Show("恭喜注册成功", TOAST_TYPE.landscape);
            yield return Utils.Yield.GetYieldForSeconds(1.0f);
            TMessage.Notify(new ShowLoginMsg {account= accInput.text, passwd = pwdInput.text });
            Hide();
        }
    }
    /// <summary>
    /// The reply's error text is always toasted; only status 1 swaps FirstRoot for NextRoot.
    /// </summary>
    IEnumerator OnIsSecurityCode()
    {
        TMessage.Notify<ShowComunicationSpinMsg>(null);
        var url = Gconfig.instance["OnCoad"].ToString();
        WWWForm form = new WWWForm();
        form.AddField("account", accInput.text);
        form.AddField("smscode", smsVerifyCodeInput.text);
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        TMessage.Notify<HideComunicationSpinMsg>(null);
        var ret = JsonUtility.FromJson<SmsRet>(www.downloadHandler.text);
        Debuger.LogFormat("SmsRet:{0} time:{1}", www.downloadHandler.text, Time.time);
        UIViewSingleton<ToastManager>.Instance.Show(ret.error, TOAST_TYPE.landscape);
        if (ret.status == 1)
        {
            FirstRoot.SetActive(false);
            NextRoot.SetActive(true);
        }
    }
}

/// <summary>
/// JsonUtility fills these fields by name, so they must match the reply's JSON keys.
/// </summary>
class SmsRet
{
    public string error;
    public int status;
}

class SmsRegisiter
{
    public int status;
    public string content;
    public string error;
  
}
