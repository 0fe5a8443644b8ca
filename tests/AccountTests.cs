using Xunit;

public class AccountTests
{
    /// <summary>
    /// The 0.3 s wait after SendBtn gives the backend time to issue the code. A wrong code is
    /// "0000", which can never match, because SendCode draws from 1000 to 9999.
    /// </summary>
    static void FillRegisterPage(string phone, string pwd, string confirm, bool rightCode)
    {
        Game.Do("click registerBtn", "type accInput " + phone, "click SendBtn", "wait 0.3");
        Game.Do("type pwdInput " + pwd, "type pwdConfirmInput " + confirm,
            "type smsVerifyCodeInput " + (rightCode ? WebBackend.LastCode : "0000"), "click protocolTgl", "click NextBtn", "wait 0.3");
    }

    [Fact]
    public void RegisterFillsTheLoginScreenAndTheAccountLogsIn()
    {
        Game.Start();
        // A right code makes /sendRegister record the account in the backend and also call
        // GameServer.RegisterAccount. That is why the same phone and password can log in at the
        // end of this test.
        FillRegisterPage("13911110001", "abc123", "abc123", true);
        Game.Do("type PayPassIpt pay123", "type PayConfirmPasswordIpt pay123", "click RegisiterBtn", "wait 1.5");
        Assert.Contains("LoginView(Clone)/account: input \"13911110001\"", Game.Screen);
        Assert.DoesNotContain("RegisiterBtn", Game.Screen);
        // Reopening the register page must show an empty accInput, so the earlier registration
        // leaves no typed text behind.
        Game.Do("click registerBtn");
        Assert.Contains("RegisterView(Clone)/FirstRoot/accInput: input \"\"", Game.Screen);
        Game.Do("click firstBackBtn", "click loginBtn", "wait 0.5");
        Assert.Contains("MainView(Clone)/shopBtn: button", Game.Screen);
    }

    [Theory]
    [InlineData("1391111000", "abc123", "abc123", true, "此号码不存在")]
    [InlineData("13911110002", "abc123", "abc124", true, "两次密码不相同")]
    [InlineData("13911110003", "abc123", "abc123", false, "验证码错误")]
    public void RegisterMistakesStayOnTheFirstPage(string phone, string pwd, string confirm, bool rightCode, string toast)
    {
        Game.Start();
        FillRegisterPage(phone, pwd, confirm, rightCode);
        Assert.Contains(toast, Game.Screen);
        Assert.Contains("FirstRoot/NextBtn", Game.Screen);
        Assert.DoesNotContain("RegisiterBtn", Game.Screen);
    }

    [Fact]
    public void ForgotPasswordSetsTheNewPasswordAfterAWrongCode()
    {
        Game.Start();
        // The account is put in both stores. /ForgetPass only sends a code when
        // WebBackend.Accounts holds the phone, and logging in checks GameServer.
        WebBackend.Accounts["13911110004"] = "old123";
        GameServer.RegisterAccount("13911110004", "old123");
        Game.Do("click forgetBtn", "type ForgetView(Clone)/accInput 13911110004", "click ForgetView(Clone)/SendBtn", "wait 0.3",
            "type ForgetView(Clone)/newPwdInput new456", "type ForgetView(Clone)/smsVerifyCodeInput 0000", "click confirmBtn", "wait 0.3");
        Assert.Contains("验证码错误", Game.Screen);
        // The code issued before the wrong attempt is still accepted, because CodeOk only compares
        // and never removes the stored code.
        Game.Do("type ForgetView(Clone)/smsVerifyCodeInput " + WebBackend.LastCode, "click confirmBtn", "wait 1.5");
        Assert.Contains("LoginView(Clone)/passWord: input \"new456\"", Game.Screen);
        Assert.DoesNotContain("ForgetView", Game.Screen);
        // /ResetPass also calls GameServer.SetPassword, so the old password must now fail and the
        // new one must log in.
        Game.Do("type passWord old123", "click loginBtn", "wait 0.3");
        Assert.Contains("账号或密码不正确", Game.Screen);
        Game.Do("type passWord new456", "click loginBtn", "wait 0.5");
        Assert.Contains("MainView(Clone)/shopBtn: button", Game.Screen);
    }

    /// <summary>
    /// Logs in as a guest, injects the server's account data and opens settings, which is the start
    /// point for the binding tests below.
    /// </summary>
    static void GuestWithSettingsOpened()
    {
        Game.Start();
        Game.Do("click guestBtn", "wait 0.5", "server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1}, 1]",
            "click settingBtn", "wait 0.2");
    }

    [Theory]
    [InlineData("13911110005")]
    [InlineData("17911110005")] // a 17 number is a phone number too
    public void BindingTheGuestGoesBackToLoginWithTheBoundAccount(string phone)
    {
        GuestWithSettingsOpened();
        Game.Do("click bindAccountBtn", "type AccountIpt " + phone, "type PassIpt abc123", "click BindBtn", "wait 0.2");
        // The bind request must carry the typed phone and password, in that order, as the message
        // arguments.
        Assert.True(Game.Sent("Account.reqBindAccount [\"" + phone + "\",\"abc123\"]"));
        Game.Do("server Account.onBindAccount [\"成功\"]", "wait 0.5");
        Assert.Contains("LoginView(Clone)/account: input \"" + phone + "\"", Game.Screen);
        // A successful bind clears the stored guest account to an empty string, so the next start
        // is not a guest login.
        Assert.Equal("", GameService.data.guestAccount);
        Game.Do("type passWord abc123", "click loginBtn", "wait 0.5"); // the bound phone logs in with its password
        Assert.Contains("MainView(Clone)/settingBtn", Game.Screen);
    }

    [Fact]
    public void BindFailureFromTheDailyTipShowsItsToastAndStaysInTheGame()
    {
        Game.Start();
        // Here binding starts from the tip that addCoinBtn opens for a guest. The failure reply
        // must leave the player in the main view with only the reply text shown as a toast.
        Game.Do("click guestBtn", "wait 0.5", "server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1}, 1]",
            "click addCoinBtn", "wait 0.2", "click confirmBtn", "type AccountIpt 13911110006", "type PassIpt abc123", "click BindBtn", "wait 0.2",
            "server Account.onBindAccount [\"该手机号已绑定\"]", "wait 0.5");
        Assert.True(Game.Sent("Account.reqBindAccount [\"13911110006\",\"abc123\"]"));
        Assert.Contains("该手机号已绑定", Game.Screen);
        Assert.Contains("MainView(Clone)/shopBtn: button", Game.Screen);
        Assert.DoesNotContain("loginBtn", Game.Screen);
    }

    [Fact]
    public void BindInSettingsWhileTheDailyTipIsLoadedKeepsTheTypedAccountAndLogsOutOnce()
    {
        GuestWithSettingsOpened();
        // Opening and closing both bind views first loads the tip view, whose inputs share the
        // names AccountIpt, PassIpt and BindBtn. The full SettingsView paths make the typing and
        // clicks reach the settings' fields.
        Game.Do("click bindAccountBtn", "click SettingsView(Clone)/bindView/closeBtn", "click SettingsView(Clone)/closeBtn",
            "click addCoinBtn", "wait 0.2", "click BindAccountTipView(Clone)/closeBtn",
            "click settingBtn", "wait 0.2", "click bindAccountBtn", "type SettingsView(Clone)/bindView/AccountIpt 13911110007",
            "type SettingsView(Clone)/bindView/PassIpt abc123", "click SettingsView(Clone)/bindView/BindBtn", "wait 0.2",
            "server Account.onBindAccount [\"成功\"]", "wait 0.5");
        Assert.Contains("LoginView(Clone)/account: input \"13911110007\"", Game.Screen);
        // Exactly one logout message may reach the server after the successful bind.
        Assert.Single(GameServer.Received, c => c.Method == "logout");
    }
}
