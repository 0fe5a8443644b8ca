/*
 * Covers the account screens: first-login setup, profile edits, settings and sound, reconnect and
 * kick handling, the quit prompt and the nickname rules. Tests drive the client with Game.Do
 * scripts, play the server's replies, and assert on the screen dump and on the requests the test
 * server recorded.
 */
using System.Linq;
using KBEngine;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    const string Data = "{\"name\":\"阿明\",\"gender\":1,\"Icon\":2,\"money\":5000}";

    [Fact]
    public void FirstLoginSetupNamesThePlayerAndTheHudShowsIt()
    {
        Game.Start();
        // An account with an empty name and zero gender and icon opens the first-login setup.
        Game.Do("click guestBtn", "wait 0.5", "server Account.onData [{\"name\":\"\",\"gender\":0,\"Icon\":0}, 1]");
        Assert.Contains("FirstLoginConfig(Clone)/confirmGenderBtn", Game.Screen);
        Game.Do("click femaleToggle", "click confirmGenderBtn", "type nameInput 小农", "click confirmNicknameBtn");
        Assert.True(Game.Sent("Account.reqChangeName [\"小农\"]"));
        // The gender and icon change, reqChangeData [2,1,1], is checked only after the name reply.
        // Its 2 comes from the female toggle.
        Game.Do("server Account.onChangeName [\"成功\", \"小农\"]");
        Assert.True(Game.Sent("Account.reqChangeData [2,1,1]"));
        Assert.DoesNotContain("FirstLoginConfig", Game.Screen);
        Game.Do("server Account.onChangeData [\"成功\", {\"name\":\"小农\",\"gender\":2,\"Icon\":1}, 1]");
        Assert.Contains("nickNameText: \"小农\"", Game.Screen);
        // The head sprite joins a gender letter and a two-digit icon: gender 2 with icon 1 gives
        // head_charac_f01, and with icon 9 gives f09.
        Assert.Contains("iconImage: sprite head_charac_f01", Game.Screen);
    }

    [Fact]
    public void ModifyProfileRefusesASensitiveNameThenSendsTheNewNameGenderAndIcon()
    {
        Game.Start();
        Game.Do("click guestBtn", "wait 0.5", "server Account.onData [" + Data + ", 1]", "click iconBtn");
        Assert.Contains("iconImg: sprite head_charac_m09", Game.Screen);
        Game.Do("type nameInput 笨蛋阿明", "click confirmBtn");
        Assert.Contains("昵称包含敏感词", Game.Screen);
        // The sensitive part of the name is replaced by one asterisk per character, and no change
        // request goes out.
        Assert.Contains("nameInput: input \"**阿明\"", Game.Screen);
        Assert.DoesNotContain(GameServer.Received, c => c.ToString().StartsWith("Account.reqChange"));
        Game.Do("type nameInput 小明", "click femaleToggle", "click UserIconItem(Clone)/toggle", "click confirmBtn");
        Assert.True(Game.Sent("Account.reqChangeName [\"小明\"]"));
        Assert.True(Game.Sent("Account.reqChangeData [2,9,0]"));
        Game.Do("server Account.onChangeName [\"成功\", \"小明\"]", "server Account.onChangeData [\"成功\", {\"name\":\"小明\",\"gender\":2,\"Icon\":9}, 0]");
        Assert.Contains("恭喜改名成功！", Game.Screen);
        Assert.Contains("修改信息成功！", Game.Screen);
        Assert.Contains("iconImage: sprite head_charac_f09", Game.Screen);
        Assert.DoesNotContain("ModifyUserInfo", Game.Screen);
    }

    [Fact]
    public void SettingsKeepTheSoundChoiceAndChangeAccountReturnsToLogin()
    {
        Game.Start();
        Game.Login();
        // Turning sound off stores soundOn as 0 in PlayerPrefs. That value outlives the logout and
        // relogin below, so the toggle is still off afterwards.
        Game.Do("server Account.onData [" + Data + ", 7]", "click settingBtn", "click soundToggle", "click aboutBtn");
        Assert.Contains("nicknameTxt: \"阿明\"", Game.Screen);
        Assert.Contains("soundTxt: \"音效(关)\"", Game.Screen);
        Assert.Contains("版本号：ver" + Gconfig.instance["version"], Game.Screen);
        Assert.Equal(0, PlayerPrefs.GetFloat("soundOn", 1));
        Game.Do("click changeAccountBtn", "wait 0.5");
        Assert.True(Game.Sent("Baseapp.logout []"));
        Assert.Contains("loginBtn", Game.Screen);
        Assert.DoesNotContain("SettingsView", Game.Screen);
        Game.Login();
        Game.Do("click settingBtn");
        Assert.Contains("soundToggle: [ ]", Game.Screen);
    }

    [Fact]
    public void ConnectionLossRetriesEightTimesThenPromptsBackToLogin()
    {
        Game.Start();
        Game.Login();
        // With the server held down every relogin fails. Within 12 s the client tries eight times,
        // drops the spinner and prompts the player back to login.
        Game.Do("server down true", "server disconnect", "wait 0.5");
        Assert.Contains("SpinView(Clone)/spriteAnimation: sprite loading", Game.Screen);
        Game.Do("wait 12");
        Assert.Equal(8, GameServer.Received.Count(c => c.ToString() == "Baseapp.reloginBaseapp []"));
        Assert.DoesNotContain("SpinView", Game.Screen);
        Game.Do("click mButtonOK", "wait 0.5");
        Assert.Contains("loginBtn", Game.Screen);
    }

    [Fact]
    public void ConnectionBackStopsTheRetries()
    {
        Game.Start();
        Game.Login();
        // Without the down flag the first relogin succeeds, so one attempt is recorded and neither
        // the spinner nor the prompt remains.
        Game.Do("server disconnect", "wait 12");
        Assert.Equal(1, GameServer.Received.Count(c => c.ToString() == "Baseapp.reloginBaseapp []"));
        Assert.DoesNotContain("SpinView", Game.Screen);
        Assert.DoesNotContain("PromptView", Game.Screen);
    }

    [Fact]
    public void KickShowsItsReasonWithoutRetryingAndReturnsToLogin()
    {
        Game.Start();
        Game.Login();
        // Kick code 9 shows that code's description from ServerErrorDescrs and sends no relogin.
        Game.Do("server kick 9", "wait 3");
        Assert.Contains(ServerErrorDescrs.serverErrs[9].descr, Game.Screen);
        Assert.DoesNotContain(GameServer.Received, c => c.ToString() == "Baseapp.reloginBaseapp []");
        Game.Do("click mButtonOK", "wait 0.5");
        Assert.Contains("loginBtn", Game.Screen);
    }

    [Fact]
    public void BackKeyAsksBeforeQuitting()
    {
        Game.Start();
        Game.Do("key Escape");
        Assert.Contains("是否退出游戏？", Game.Screen);
        Game.Do("click mButtonCancel", "wait 0.5", "key Escape", "click mButtonOK");
        Assert.True(Application.QuitRequested);
    }

    [Theory]
    [InlineData("", NicknameError.empty)]
    [InlineData("   ", NicknameError.space)]
    [InlineData("小农\uD83D\uDE00", NicknameError.emoji)]
    [InlineData("大笨蛋", NicknameError.sensitivity)]
    [InlineData("abc小农小农小", NicknameError.overflow)]
    [InlineData("小农小农小农", NicknameError.none)]
    [InlineData("abcdefghijkl", NicknameError.none)]
    [InlineData("abcdefghijklm", NicknameError.overflow)]
    public void NicknameRules(string nickname, NicknameError expected)
    {
        Game.Start();
        Assert.Equal(expected, GameTool.CheckNicknameError(nickname));
    }
}
