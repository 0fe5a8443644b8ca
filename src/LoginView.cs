/*
 * Login screen. It fills account and password from a ShowLoginMsg or from saved data, checks and
 * saves the input, and starts a KBEngine login through an event. The ordinary and guest logins
 * both go through Login. onLoginSuccessfully hides the screen, and onLoginFailed shows the
 * server's error text. OnEnable and OnDisable register and remove the same message and button
 * handlers in pairs, so the view reacts only while it is enabled.
 */
using System;
using System.Text;
using CoreFramework;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 登录界面: account and password, remember password, login, guest login, and the buttons that open the
/// register and forgot-password screens. LoginController forwards the KBEngine login results here.
/// </summary>
public class LoginView : UIViewController
{
    public InputField account;//账号输入
    public InputField passWord;//密码输入
    public Toggle rememberPwd;//记住密码
    public Button loginBtn;
    public Button guestBtn;//游客登录
    public Button registerBtn;
    public Button forgetBtn;

    public void Show(ShowLoginMsg msg)
    {
        var data = GameService.data;
        account.text = msg != null ? msg.account : data.userAccount;
        // A message supplies both fields as they are. From saved data, the password is refilled
        // only when remember-password is on.
        passWord.text = msg != null ? msg.passwd : (data.rememberPwd ? data.userPassword : string.Empty);
        rememberPwd.isOn = data.rememberPwd;
        base.Show();
    }

    void OnShowLoginView(ShowLoginViewMsg msg)
    {
        base.Show();
    }

    void OnLoginClick()
    {
        // An empty account stops here, before anything is saved or sent.
        if (account.text.IsNullOrEmpty())
        {
            UIViewSingleton<ToastManager>.Instance.Show("账号不可为空", TOAST_TYPE.landscape);
            return;
        }
        var data = GameService.data;
        data.userAccount = account.text;
        // The password is saved whether or not remember-password is on. Show decides later whether
        // to display it.
        data.userPassword = passWord.text;
        data.rememberPwd = rememberPwd.isOn;
        data.Save();
        Login(account.text, passWord.text);
    }

    void OnGuestClick()
    {
        var guest = GameService.data.guestAccount;
        if (guest.IsNullOrEmpty())
        {
            // With no stored guest account, the name is "yk" followed by a 12-digit timestamp: two
            // digits each for year, month, day, hour (24-hour), minute and second. The name is
            // also used as the password.
            guest = "yk" + DateTime.Now.ToString("yyMMddHHmmss");
        }
        Login(guest, guest);
    }

    void Login(string name, string pwd)
    {
        // The engine is set up before the event fires, so a handler exists to receive the "login"
        // event.
        MyKBEMain.Instance.initKBEngine();
        // The third argument is the UTF-8 bytes of a fixed string.
        KBEngine.Event.fireIn("login", name, pwd, Encoding.UTF8.GetBytes("norriria"));
    }

    public void onLoginSuccessfully(UInt64 rndUUID, Int32 eid, Account accountEntity)
    {
        Hide();
    }

    public void onLoginFailed(UInt16 errorCode)
    {
        // The code is looked up with the indexer, so it needs an entry in ServerErrorDescrs.
        UIViewSingleton<ToastManager>.Instance.Show(ServerErrorDescrs.serverErrs[errorCode].descr, TOAST_TYPE.landscape);
    }

    void OnRegisterClick()
    {
        TMessage.Notify<ShowRegisiterViewMsg>(null);
    }

    void OnForgetClick()
    {
        TMessage.Notify<ShowForgetViewMsg>(null);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Both messages open the view. Only ShowLoginMsg refills the fields; ShowLoginViewMsg
        // shows the view as it stands.
        AddListener<ShowLoginMsg>(Show);
        AddListener<ShowLoginViewMsg>(OnShowLoginView);
        AddButtonListener(loginBtn, OnLoginClick);
        AddButtonListener(guestBtn, OnGuestClick);
        AddButtonListener(registerBtn, OnRegisterClick);
        AddButtonListener(forgetBtn, OnForgetClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowLoginMsg>(Show);
        RemoveListener<ShowLoginViewMsg>(OnShowLoginView);
        RemoveButtonListener(loginBtn, OnLoginClick);
        RemoveButtonListener(guestBtn, OnGuestClick);
        RemoveButtonListener(registerBtn, OnRegisterClick);
        RemoveButtonListener(forgetBtn, OnForgetClick);
    }
}
