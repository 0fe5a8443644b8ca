/*
 * Startup and login tests that start the game, drive it through helpers or scripted commands, then
 * check the text dump of the screen and the calls the fake server received. Engine.Reset and the
 * WebBackend settings come before Player.Boot, so a second boot can run against a stopped server
 * or a newer version. Game.Start(keepData: true) restarts while keeping the saved user data, so
 * tests can check what survives a restart.
 */
using System.IO;
using KBEngine;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheLoginScreen()
    {
        Game.Start();
        Assert.Contains("LoginView(Clone)/loginBtn: button", Game.Screen);
    }

    [Fact]
    public void StoppedServerShowsTheStopPromptAndNoLogin()
    {
        // Start, then reset and boot again with the changed backend setting, so the checks see the
        // boot result for the stopped server.
        Game.Start(); Engine.Reset();
        WebBackend.ServerEnabled = false;
        Player.Boot();
        // The stop prompt is found by its 维护 text, and no login button may show beside it.
        Assert.Contains("维护", Game.Screen);
        Assert.DoesNotContain("loginBtn", Game.Screen);
    }

    [Fact]
    public void NewerVersionShowsTheUpdateNote()
    {
        Game.Start(); Engine.Reset();
        WebBackend.Version = "9.9.9";
        Player.Boot();
        Assert.Contains("发现新版本9.9.9", Game.Screen);
    }

    [Fact]
    public void LoginWithARegisteredAccountShowsTheMainView()
    {
        Game.Start();
        Game.Login();
        // Game.Login uses the registered account 13800000001, which travels as the only argument
        // of the login call.
        Assert.True(Game.Sent("Loginapp.login [\"13800000001\"]"));
        Assert.Contains("MainView(Clone)/shopBtn: button", Game.Screen);
        Assert.DoesNotContain("loginBtn", Game.Screen);
        // Account data for dbid 7 arrives after the main view is up, and its name then shows on
        // screen.
        Game.Do("server Account.onData [{\"name\":\"阿明\",\"gender\":1,\"Icon\":1,\"money\":12300}, 7]");
        Assert.Contains("\"阿明\"", Game.Screen);
    }

    [Fact]
    public void WrongPasswordShowsTheFailureAndStaysOnTheLoginScreen()
    {
        Game.Start();
        GameServer.RegisterAccount("13800000002", "right1");
        Game.Do("type account 13800000002", "type passWord wrong1", "click loginBtn", "wait 0.2");
        // Entry 4 of the server error table is the text expected after a wrong password.
        Assert.Contains(ServerErrorDescrs.serverErrs[4].descr, Game.Screen);
        Assert.Contains("loginBtn", Game.Screen);
    }

    [Fact]
    public void EmptyAccountIsRefusedBeforeLogin()
    {
        Game.Start();
        Game.Do("click loginBtn", "wait 0.2");
        Assert.Contains("账号不可为空", Game.Screen);
        // An empty account must be stopped on the client, so the server receives nothing at all.
        Assert.Empty(GameServer.Received);
    }

    [Fact]
    public void GuestLoginShowsTheMainViewAndKeepsTheGuestForTheNextStart()
    {
        Game.Start();
        Game.Do("click guestBtn", "wait 0.5");
        Assert.Contains("MainView(Clone)/shopBtn: button", Game.Screen);
        string guest = GameService.data.guestAccount;
        Assert.Matches("^yk[0-9]+$", guest);
        // The restart keeps the saved data, so the guest button must log in the same yk account
        // again rather than a new one.
        Game.Start(keepData: true);
        Game.Do("click guestBtn", "wait 0.5");
        Assert.True(Game.Sent("Loginapp.login [\"" + guest + "\"]"));
    }

    [Fact]
    public void TheUserFileKeepsTheAccountAndTheBuildTimeWhicheverIsSavedLast()
    {
        Game.Start();
        Game.Login();
        // The build time is saved after the login has stored the account, and the restart must
        // keep both. A later login must not drop the build time either.
        Data.SaveBuildTime("20261201");
        Game.Start(keepData: true);
        Assert.Equal("13800000001", GameService.data.userAccount);
        Assert.Equal("20261201", GameService.data.buildTimeStr);
        Game.Login();
        Game.Start(keepData: true);
        Assert.Equal("20261201", GameService.data.buildTimeStr);
    }
}
