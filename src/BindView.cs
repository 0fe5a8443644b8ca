/*
 * Collects a phone-number account and a password, checks both locally, and sends a bind request to
 * the server. OnEnable connects the input fields' change events to ChangeBtn. ChangeBtn keeps the
 * bind button disabled and greyed until both fields hold text, and Show clears the fields first so
 * each opening starts disabled. BindBtnClick runs the account check and then the password check,
 * and it stops at the first one that returns a message to toast. When a BackLoginMsg arrives while
 * the view is shown, the view closes itself and passes the entered credentials to the login view.
 */
using CoreFramework;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;

public class BindView : UIViewControllerWithCloseBtn
{
    public InputField AccountIpt;
    public InputField PassIpt;
    public Button BindBtn;

    public Text BindText1;
    public Text BindText2;

    /// <summary>
    /// Sprite names passed to SetSprite: the first marks the bind button as usable, the second as
    /// greyed out.
    /// </summary>
    string SpriteGreen = "Button_g01";
    string SpriteHui = "Button_g";

    public override void Show()
    {
        AccountIpt.text = string.Empty;
        PassIpt.text = string.Empty;
        base.Show();

        // Runs after the fields are cleared, so the button state matches the now-empty inputs.
        ChangeBtn();
    }

    void ChangeBtn()
    {
        // Only emptiness is checked here; the format rules are applied on click by GetAccountIpt
        // and GetPossIpt.
        if (!string.IsNullOrEmpty(AccountIpt.text) && !string.IsNullOrEmpty(PassIpt.text))
        {
            BindBtn.enabled = true;
            BindText1.gameObject.SetActive(true);
            BindText2.gameObject.SetActive(false);
            SetSprite(BindBtn.image, SpriteGreen);
        }
        else
        {
            BindBtn.enabled = false;
            BindText1.gameObject.SetActive(false);
            BindText2.gameObject.SetActive(true);
            SetSprite(BindBtn.image, SpriteHui);
        }
    }

    void AccountIptChanged(string str)
    {
        ChangeBtn();
        GameTool.playBttonMus();
    }

    void PassIptChanged(string str)
    {
        ChangeBtn();
        GameTool.playBttonMus();
    }

    void BindBtnClick()

    {
        // Each helper returns null when its field passes, otherwise the message to toast; the bind
        // request is sent only when both return null.
        string tip=null;
        tip=GetAccountIpt();
        if (!string.IsNullOrEmpty(tip))
        {
            UIViewSingleton<ToastManager>.Instance.Show(tip, TOAST_TYPE.landscape, false);
            return;
        }
        tip=GetPossIpt();
        if (!string.IsNullOrEmpty(tip))
        {
            UIViewSingleton<ToastManager>.Instance.Show(tip, TOAST_TYPE.landscape, false);
            return;
        }
        Debuger.Log("请求绑定");
        Account.baseCall.reqBindAccount(AccountIpt.text, PassIpt.text);
    }

    string GetAccountIpt()
    {
        string tip = null;
        // Any length other than 11 fails before the regex runs: empty input gets the empty-account
        // message, and anything else gets the wrong-number message.
        if (AccountIpt.text.Length!=11)
        {
            if (string.IsNullOrEmpty(AccountIpt.text))
            {
                tip = "账号不可为空";
            }
            else
            {
                 tip="输入的手机号不正确";
            }
            return tip;
            
        }
        // Requires a 1, then a digit from 3 to 9, then eight more digits; e.g. 13812345678
        // matches, while 12812345678 fails on its second digit.
        string pattern = @"(^0{0,1}(13[0-9]|14[0-9]|15[0-9]|16[0-9]|17[0-9]|18[0-9]|19[0-9])[0-9]{8}$)";
        bool ismatch = System.Text.RegularExpressions.Regex.IsMatch(AccountIpt.text, pattern);
        if (!ismatch)
        {
            tip="输入的手机号不正确";
            return tip;
        }
        return tip;
    }

    string GetPossIpt()
    {
        string tip = null;
        if (string.IsNullOrEmpty(PassIpt.text))
        {
          return tip = "密码不可为空";
        }
        // A password that is too short also clears the field, unlike the other password failures.
        if (PassIpt.text.Length < 6)
        {
            tip = "密码不得少于6位字符";
            PassIpt.text = string.Empty;
            return tip;
        }
        if (!GameTool.IsNumberAndWord(PassIpt.text))
        {
            return tip = "密码只能输入字母、数字、下划线";
        }
        return tip;
    }

    void BackLogin(BackLoginMsg msg)
    {
        // Ignored when the view is not showing, so only an open bind view hands off to login.
        if (!isShow) return;
        Hide();
        transform.parent.SetActive(false);

        // Passes the typed account and password along so the login view can use them.
        TMessage.Notify(new ShowLoginMsg(){passwd =PassIpt.text,account=AccountIpt.text}, true);
       
        GameTool.GameQuitInitDateToLoginView();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Every listener added here is removed in OnDisable, so repeated enable/disable cycles do
        // not stack handlers.
        AccountIpt.onValueChanged.AddListener(AccountIptChanged);
        PassIpt.onValueChanged.AddListener(PassIptChanged);

        EventTriggerListener.Get(AccountIpt.gameObject).onClick += GameTool.playBttonMus;
        EventTriggerListener.Get(PassIpt.gameObject).onClick += GameTool.playBttonMus;
        AddButtonListener(BindBtn, BindBtnClick);

        this.AddListener<BackLoginMsg>(BackLogin);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        AccountIpt.onValueChanged.RemoveListener(AccountIptChanged);
        PassIpt.onValueChanged.RemoveListener(PassIptChanged);

        EventTriggerListener.Get(AccountIpt.gameObject).onClick -= GameTool.playBttonMus;
        EventTriggerListener.Get(PassIpt.gameObject).onClick -= GameTool.playBttonMus;
        RemoveButtonListener(BindBtn, BindBtnClick);

        this.RemoveListener<BackLoginMsg>(BackLogin);

    }
}
