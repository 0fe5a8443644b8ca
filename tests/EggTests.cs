/*
 * Covers the egg shop, ATM withdrawal, egg top-up and diamond recharge flows. Login injects server
 * messages for account data, eggs, ATM coins and a two-item bag, with egg and ATM amounts in
 * hundredths. Each test then clicks and types through Game.Do, injects the server's reply and
 * checks Game.Screen and the messages sent to GameServer. The top-up test reads the SMS code from
 * WebBackend.LastCode after the send step has had time to store it.
 */
using Xunit;

public class EggTests
{
    const string Addr = "0x00000000000000000000000000000000000000aB";

    /// <summary>Logs in (an account) with 5000 coins, the eggs and the ATM coins (server units: hundredths) given.</summary>
    static void Login(int eggs = 5000, int atm = 5000)
    {
        Game.Start();
        Game.Login();
        Game.Do("server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":5000}, 1]",
            "server Account.onJiDang [" + eggs + "]", "server Account.onATM [" + atm + "]",
            "server bags.onBags [1, [{\"ItemUID\":11,\"ItemType\":1003,\"ItemNum\":3},{\"ItemUID\":22,\"ItemType\":7001,\"ItemNum\":1}], 1]", "wait 0.1");
    }

    [Fact]
    public void EggShopSellsPriceType6AndChecksTheEggs()
    {
        // Three hundredths is 0.03 eggs, too few for the first item, so buying it only shows the
        // low-balance prompt. Raising the balance to 50 (0.5 eggs) lets the second button's
        // purchase go through.
        Login(eggs: 3);
        Game.Do("click eggShopBtn");
        Assert.Contains("productItemPrefab(Clone)/txt_name: \"榴莲种子\"", Game.Screen);
        Game.Do("click Btn_buy#1", "click mButtonOK");
        Assert.Contains("金蛋不足，请及时充值", Game.Screen);
        Game.Do("server Account.onJiDang [50]", "click Btn_buy#2", "click mButtonOK", "server bags.onBuyItem [\"成功\", {\"ItemUID\":11,\"ItemType\":1003,\"ItemNum\":4}]", "wait 0.1");
        Assert.True(Game.Sent("bags.reqBuyItem [22,1]"));
        // No purchase request with the other item id may have been sent.
        Assert.DoesNotContain(GameServer.Received, c => c.ToString() == "bags.reqBuyItem [21,1]");
        Assert.Contains("购买成功, 获得1个榴莲种子", Game.Screen);
    }

    [Fact]
    public void AtmWithdrawalChecksTheAddressAndAFailureDropsTheSpinner()
    {
        Login(atm: 5050); // 50.5 ATM coins
        // A short address like "0x12345" is rejected. Addr passes because it has 0x followed by 40
        // hex digits.
        Game.Do("click addAtmBtn", "type accInput 0x12345", "type SendIpt 0x12345", "type numIpt 10", "click btn_yes");
        Assert.Contains("提币地址输入不正确", Game.Screen);
        Game.Do("type accInput " + Addr, "type SendIpt " + Addr, "type numIpt 80");
        Assert.Contains("numIpt: input \"50\"", Game.Screen); // not above the balance, whole coins
        // The confirmed withdrawal sends the clamped 50 and shows SpinView. A failure reply must
        // remove that spinner, and the retry's success closes the view.
        Game.Do("click btn_yes", "click mButtonOK");
        Assert.True(Game.Sent("Account.reqATMRecharge [\"" + Addr + "\",50]"));
        Assert.Contains("SpinView", Game.Screen);
        Game.Do("server Account.onATMRecharge [\"余额不足\"]", "wait 0.1");
        Assert.DoesNotContain("SpinView", Game.Screen);
        Game.Do("click btn_yes", "click mButtonOK", "server Account.onATMRecharge [\"成功\"]", "wait 0.1");
        Assert.Contains("ATM货币提取成功", Game.Screen);
        Assert.DoesNotContain("GetAtmView(Clone)/btn_yes", Game.Screen);
        Game.Do("click addAtmBtn");
        // Reopening the withdrawal view keeps the last address used.
        Assert.Contains("GetAtmView(Clone)/accInput: input \"" + Addr + "\"", Game.Screen);
    }

    [Fact]
    public void EggTopUpSendsTheRechargeOnlyWithTheRightSmsCodeAndResetsTheForm()
    {
        Login();
        // A 10-digit number is refused before any code is sent. The 11-digit number reaches
        // /EggVoucher, and the 1 s wait lets that call store LastCode.
        Game.Do("click eggShopBtn", "click BtnAddEgg", "type accInput 1390000123", "click BtnSent");
        Assert.Contains("此号码不存在", Game.Screen);
        // The five-digit trade password is refused first, so the wrong code is only checked once
        // the password has six digits.
        Game.Do("type accInput 13900001234", "click BtnSent", "wait 1", "type yzmIpt 0000", "type numIpt 2", "type passIpt 12345", "click BtnYes");
        Assert.Contains("交易密码不能少于6位", Game.Screen);
        Game.Do("type passIpt 123456", "click BtnYes", "wait 1");
        // /EggYanzheng rejects "0000", and no confirmation PromptView appears, so no recharge
        // request can follow.
        Assert.Contains("验证码错误", Game.Screen);
        Assert.DoesNotContain("PromptView", Game.Screen);
        Game.Do("type yzmIpt " + WebBackend.LastCode, "click BtnYes", "wait 1", "click mButtonOK");
        // The recharge request carries the phone, trade password, SMS code and amount. A success
        // reply shows the amount 2 as "2.00" and resets the phone field and the send button's
        // text.
        Assert.True(Game.Sent("Account.reqJiDangRecharge [13900001234,123456," + WebBackend.LastCode + ",2]"));
        Game.Do("server Account.onJiDangRecharge [\"成功\"]", "wait 0.1");
        Assert.Contains("充值成功,获得2.00个金蛋", Game.Screen);
        Assert.Contains("ShopEggView(Clone)/accInput: input \"\"", Game.Screen);
        Assert.Contains("ShopEggView(Clone)/txt_send: \"发送验证码\"", Game.Screen);
    }

    [Fact]
    public void DiamondRechargeAsksAGuestToBindFirstAndTheUnpaidOrderClosesThePanel()
    {
        Game.Start();
        // FirstRecharge 0 is sent with the guest's data, and laberImg is present until the
        // onRecharge reply below.
        Game.Do("click guestBtn", "wait 1", "server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":5000,\"FirstRecharge\":0}, 1]", "wait 0.1",
            "click addeggBtn");
        Assert.Contains("BuyEggItem(Clone)/numTxt: \"x60\"", Game.Screen);
        Assert.NotNull(Player.Find<UnityEngine.UI.Image>("laberImg"));
        Game.Do("click SureBtn#1");
        // A guest's first tap on a recharge item shows the bind tip instead of the pay panel. The
        // second tap, after closing the tip, reaches the pay panel.
        Assert.Contains("BindAccountTipView(Clone)/confirmBtn", Game.Screen);
        Assert.DoesNotContain("PayPanel", Game.Screen);
        Game.Do("click BindAccountTipView(Clone)/closeBtn", "click SureBtn#1", "click zhifubaoBtn");
        Assert.Contains("目前尚未开通支付宝支付", Game.Screen);
        const string order = """{"code":1,"info":{"pay_info":{"appid":"wx","partnerid":"p1","prepayid":"pre1","nonce_str":"n1","timestamp":"17","sign":"s1"}}}""";
        // The order reply is passed as one JSON string argument, hence the serialization. Its
        // pay_info fields reach WechatPay in the order asserted below.
        Game.Do("click weixinBtn", "server bags.onRechargeOrder [" + System.Text.Json.JsonSerializer.Serialize(order) + "]", "wait 0.1");
        Assert.True(Game.Sent("bags.reqRechargeOrder [15,0]"));
        Assert.Contains("currentActivity.WechatPay(\"wx\", \"p1\", \"pre1\", \"n1\", \"17\", \"s1\")", UnityEngine.AndroidBridge.Calls);
        // With no payment result yet, the client reports the payment as unfinished and closes the
        // panel and the spinner. The later onRecharge reply still grants the 60 diamonds.
        Assert.Contains("支付未完成", Game.Screen);
        Assert.DoesNotContain("PayPanel", Game.Screen);
        Assert.DoesNotContain("SpinView", Game.Screen);
        Game.Do("server bags.onRecharge [\"success\", 15, 60]", "wait 0.1");
        Assert.Contains("充值成功！获得60个钻石", Game.Screen);
        Assert.Null(Player.Find<UnityEngine.UI.Image>("laberImg"));
    }
}
