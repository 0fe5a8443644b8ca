/*
 * Handles the withdrawal form for the player's ATM balance. Show fills in the balance and an
 * address saved for this player. The confirm button runs three validators in order, then asks for
 * confirmation and sends the recharge request. Editing the amount field clamps it against the
 * balance. The address is saved only when UpdateGetAtmViewMsg arrives, and that message also
 * closes the view.
 */
using KBEngine;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GetAtmView : UIViewControllerWithCloseBtn
{
    /// <summary>
    /// Holds the latest validation message; null or empty means the check passed.
    /// </summary>
    private string error = string.Empty;
    public InputField accInput;
    public InputField SendIpt;
    public InputField numIpt;
    public Button btn_yes;
    public Button btnNo;
    public Text txt_num;

    public void Show(ShowGetAtmViewMsg msg)
    {
        base.Show();
        txt_num.text = UserInfo.instance.atms.ToString();
       
        // The saved address is keyed by the player's dbid, so each account recalls its own
        // address; it fills both the address and the confirmation field.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(UserInfo.instance.dbid.ToString() + "AtmAccount")))
        {
            accInput.text = PlayerPrefs.GetString(UserInfo.instance.dbid.ToString() + "AtmAccount");
            SendIpt.text = PlayerPrefs.GetString(UserInfo.instance.dbid.ToString() + "AtmAccount");
        }
        else
        {
            accInput.text = string.Empty;
            SendIpt.text = string.Empty;
        }
        numIpt.text = string.Empty;
       
    }


    /// <summary>
    /// Runs on UpdateGetAtmViewMsg; the address is stored only here, not when the request is sent.
    /// </summary>
    private void UpdateView(UpdateGetAtmViewMsg msg)
    {
        PlayerPrefs.SetString(UserInfo.instance.dbid.ToString() + "AtmAccount", accInput.text);//保存提币地址，下次打开时自动填入
        this.Hide();
       
    }

    private void BtnYesClick()
    {
        // Validators run in the order address, confirmation, amount; the first non-empty error is
        // shown as a toast and the method returns before any prompt appears.
        error = GetAccountIpt();
        if (!string.IsNullOrEmpty(error))
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape, false);
            return;
        }
        error = GetPossIpt();
        if (!string.IsNullOrEmpty(error))
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape, false);
            return;
        }
        error = GetsmsVerifyCodeIpt();
        if (!string.IsNullOrEmpty(error))
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(error, TOAST_TYPE.landscape, false);
            return;
        }
        MonoSingleton<PromptManager>.Instance.Show(string.Format("确定提取 <color=#FF4B14>{0} </color>个ATM币到地址\r\n{1}吗?", this.numIpt.text, this.accInput.text), delegate
        {
            CoreFramework.TMessage.Notify<ShowComunicationSpinMsg>(null, true);
            // uint.Parse is reached only after GetsmsVerifyCodeIpt has accepted the text as a
            // uint.
            Account.baseCall.reqATMRecharge(accInput.text, uint.Parse(numIpt.text));
            
        }, delegate
        {
        }, -1f, PROMPT_TYPE.landscape, 60, TextAnchor.MiddleCenter);
    }

    private void BtnNoClick()
    {
        this.Hide();
    }

    private string GetAccountIpt()
    {
        string result = null;
        // Accepts exactly 42 characters: the exact prefix "0x" with a lowercase x, followed by 40
        // hexadecimal digits of either case.
        if (string.IsNullOrEmpty(accInput.text))
        {
            result = "提币地址不可为空";
        }
        else if (accInput.text.Length != 42)
        {
            Debuger.Log("accInput.text.Length=" + accInput.text.Length);
            result = "提币地址输入不正确";
        }
        else if (accInput.text.Substring(0, 2) != "0x")
        {
            Debuger.Log("地址前2wei=" + accInput.text.Substring(0, 2));
            result = "提币地址输入不正确";
        }
        else
        {
            foreach (char c in accInput.text.Substring(2))
            {
                if (!Uri.IsHexDigit(c))
                {
                    Debuger.Log("erroy=");
                    result = "提币地址输入不正确";
                    break;
                }
            }
        }

        return result;
    }



    private string GetPossIpt()
    {
        string result = null;
        if (string.IsNullOrEmpty(SendIpt.text))
        {
            return result = "二次确认提币地址不能为空";
        }
        else if (SendIpt.text != accInput.text)
        {
            result = "两次输入的提币地址不相同";
            // A mismatch empties the confirmation field so the user has to enter it again.
            SendIpt.text = string.Empty;
            return result;
        }
        return result;
    }


    private string GetsmsVerifyCodeIpt()
    {
        string result = null;
        if (string.IsNullOrEmpty(numIpt.text))
        {
            return result = "提取金额不可为空";
        }
        uint amount;
        // uint parsing rejects signs, decimals and values above uint.MaxValue.
        if (!uint.TryParse(numIpt.text, out amount))
        {
            return result = "提取金额输入不正确";
        }
        return result;
    }


    /// <summary>
    /// Runs when editing of the amount ends. Zero is replaced by 1, and an amount above the balance
    /// triggers a toast and is clamped to the balance; for example, a balance of 50 and an entry of
    /// 80 leaves 50.
    /// </summary>
    private void EndNumIpt(string num)
    {
        if (string.IsNullOrEmpty(num))
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("提取金额不可为空", TOAST_TYPE.landscape, false);
            return;
        }
        long value;
        if (!long.TryParse(num, out value))
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("提取金额输入不正确", TOAST_TYPE.landscape, false);
            return;
        }
        if (value == 0)
        {
            numIpt.text = "1";
        }
        if (value > UserInfo.instance.atms)
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("超过当前拥有值", TOAST_TYPE.landscape, false);
            numIpt.text = (long)UserInfo.instance.atms+"";
            return;
        }
       
    }



    protected override void OnEnable()
    {
        // Both address fields are forced to a single line before the listeners are attached.
        accInput.lineType = InputField.LineType.SingleLine;
        SendIpt.lineType = InputField.LineType.SingleLine;
        AddButtonListener(btn_yes, BtnYesClick);
        this.AddListener<ShowGetAtmViewMsg>(Show);
        AddButtonListener(btnNo, BtnNoClick);
        numIpt.onEndEdit.AddListener(EndNumIpt);
        this.AddListener<UpdateGetAtmViewMsg>(UpdateView);
    }

    protected override void OnDisable()
    {
        RemoveButtonListener(btn_yes, BtnYesClick);
        RemoveButtonListener(btnNo, BtnNoClick);
        this.RemoveListener<ShowGetAtmViewMsg>(Show);
        numIpt.onEndEdit.RemoveListener(EndNumIpt);
        this.RemoveListener<UpdateGetAtmViewMsg>(UpdateView);
    }


}
