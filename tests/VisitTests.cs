// Visiting a friend's farm: going there and home, stealing, shaking the tree, giving land, driven as the player does.
using System;
using Xunit;

public class VisitTests
{
    /// <summary>
    /// Two online friends: 小刚 (dbid 3) with CanSteal 0 and 小红 (dbid 2) with CanSteal 1. In the
    /// list, FriendItem(Clone) is 小红's row and FriendItem(Clone)#1 is 小刚's.
    /// </summary>
    const string Friends = "server Friends.onFriendList [[{\"uid\":\"u3\",\"online\":1,\"DBID\":3,\"Name\":\"小刚\",\"Icon\":1,\"gender\":2,\"CanSteal\":0,\"Accept\":0,\"CanStroke\":0}," +
        "{\"uid\":\"u2\",\"online\":1,\"DBID\":2,\"Name\":\"小红\",\"Icon\":1,\"gender\":2,\"CanSteal\":1,\"Accept\":0,\"CanStroke\":0}], 1]";

    /// <summary>An account login (dbid 7) with one own plot, then 小红's (dbid 2) farm with a tree to steal from, through the friend list.</summary>
    static void Visit()
    {
        Game.Start();
        Game.Login();
        // Own account and plot load first, so the later farm visit has something to replace. 小红's
        // lands and money arrive as server messages after gotoFarmBtn.
        Game.Do("server Account.onData [{\"name\":\"阿明\",\"gender\":1,\"Icon\":1,\"money\":5000}, 7]",
            "server Land.onAllLandInfo [0, [{\"ID\":1,\"LandType\":101}], 1]",
            "click friendBtn", "wait 0.3", "server Friends.onOpenFriendList [\"成功\"]", Friends, "wait 0.3",
            "click FriendItem(Clone)", "wait 0.1", "click gotoFarmBtn", "wait 0.2", // the last row
            "server Land.onAllLandInfo [2, [" + RipeTree + "], 1]",
            "server Account.onData [{\"name\":\"小红\",\"gender\":2,\"Icon\":1,\"money\":777}, 2]", "wait 1.5");
    }

    /// <summary>
    /// Item 1002 at stage 4 with surpHarvest equal to Harvest, drawn as sprite tree_1002_4.
    /// </summary>
    const string RipeTree = "{\"ID\":1,\"LandType\":102,\"ItemType\":1002,\"stage\":4,\"surpHarvest\":10,\"Harvest\":10}";

    [Fact]
    public void GoesToFriendsFarmsAndHome()
    {
        Visit();
        var screen = Game.Screen;
        // On 小红's farm the steal check lists dbid 3, with 2 as the second argument.
        Assert.True(Game.Sent("Friends.reqCheckCanSteal [[3],2]"));
        Assert.Contains("land-0/mTree: sprite tree_1002_4", screen); // the friend's lands replace the own ones
        Assert.Contains("MainView(Clone)/nickNameText: \"小红\"", screen);
        Assert.Contains("friendFarmRoot/friendCoins: \"777\"", screen);
        // on to 小刚's farm from 小红's: only the new visit's steal check runs each minute
        Game.Do("click friendBtn", "wait 0.3", "server Friends.onOpenFriendList [\"成功\"]", Friends, "wait 0.3",
            "click FriendItem(Clone)#1", "wait 0.1", "click gotoFarmBtn", "server Land.onAllLandInfo [3, [], 1]", "wait 61");
        // After 61 seconds on 小刚's farm, the check for that visit has gone out twice. No check for
        // the earlier visit to dbid 2 goes out.
        Assert.Equal(2, GameServer.Received.FindAll(c => c.ToString() == "Friends.reqCheckCanSteal [[2],3]").Count);
        Assert.False(Game.Sent("Friends.reqCheckCanSteal [[2],2]"));
        // Going home reloads the dbid 0 lands and asks for the player's own account data. The home
        // plot shows the yellow field, and the visit-only widgets are gone.
        Game.Do("click goHomeBtn", "server Land.onAllLandInfo [0, [{\"ID\":1,\"LandType\":101}], 1]", "wait 1.5");
        Assert.True(Game.Sent("Account.reqData [0]"));
        Assert.Contains("land-0/mLandBg: sprite icon_field_yellow", Game.Screen);
        Assert.DoesNotContain("goHomeBtn", Game.Screen);
        Assert.DoesNotContain("friendCoins", Game.Screen);
    }

    [Theory]
    [InlineData("成功", "一共偷取<color=#ff0000>2.5</color>个E币,")]
    [InlineData("不可偷", "该土地不可偷")]
    public void StealsFromTheFriendsTrees(string result, string prompt)
    {
        Visit();
        // The reply lists two entries for land 1. Only a 成功 result shows the 2.5 land effect, and
        // the steal-all button goes away either way.
        Game.Do("click stoleAllBtn", "server Friends.onSteal [\"" + result + "\", [{\"LandID\":1,\"ItemType\":3001,\"StealValue\":3},{\"LandID\":1,\"ItemType\":4,\"StealValue\":250}]]", "wait 0.3");
        Assert.True(Game.Sent("Friends.reqSteal [2,\"小红\",0]"));
        var screen = Game.Screen;
        Assert.Contains("PromptView(Clone)/mTitle: \"" + prompt, screen);
        Assert.Equal(result == "成功", screen.Contains("landEffect(Clone)/text: \"2.5\""));
        Assert.DoesNotContain("stoleAllBtn", screen);
    }

    /// <summary>Own plots: 1 yellow planted, 2 red, 3 yellow, 4 silver empty; then 小红's menu and "give land".</summary>
    static void GiveLand()
    {
        Game.Start();
        Game.Login();
        // Plot 1 is planted, so plot 2 is the first empty plot offered. UseNum shows as the uses
        // left, so plot 4's 7 becomes (可使用7次).
        Game.Do("server Account.onData [{\"name\":\"阿明\",\"gender\":1,\"Icon\":1}, 7]",
            "server Land.onAllLandInfo [0, [{\"ID\":1,\"LandType\":101,\"ItemType\":1001,\"stage\":1},{\"ID\":2,\"LandType\":102,\"UseNum\":3}," +
            "{\"ID\":3,\"LandType\":101,\"UseNum\":5},{\"ID\":4,\"LandType\":103,\"UseNum\":7}], 1]",
            "click friendBtn", "wait 0.3", "server Friends.onOpenFriendList [\"成功\"]", Friends, "wait 0.3",
            "click FriendItem(Clone)", "wait 0.1", "click giveLandBtn", "wait 0.2");
    }

    [Fact]
    public void GivesAnEmptyPlotButNotAYellowOne()
    {
        GiveLand();
        Assert.Contains("GiveLandInfoView(Clone)/landTypeText: \"红土地\"", Game.Screen); // the first bought empty plot
        // land-N is plot ID N+1. land-2 is plot 3, a yellow 101 plot, which is refused by its
        // type, while land-3 is plot 4.
        Game.Do("click land-2/bgSpriteClick", "wait 0.1");
        Assert.Contains("黄土地不可赠送", Game.Screen);
        Game.Do("click land-3/bgSpriteClick", "click GiveLandInfoView(Clone)/confirmBtn", "wait 0.1");
        Assert.Contains("GiveLandInfoDetailView(Clone)/remainsText: \"(可使用7次)\"", Game.Screen);
        Game.Do("click GiveLandInfoDetailView(Clone)/confirmBtn", "server Land.onGiveLand [\"成功\"]", "wait 0.2");
        // The request carries the friend's dbid 2 and then the plot ID 4.
        Assert.True(Game.Sent("Land.reqGiveLand [2,4]"));
        Assert.Contains("赠送土地成功", Game.Screen);
        Game.Do("click land-1/bgSpriteClick", "wait 0.2"); // an empty plot asks for a seed again
        Assert.Contains("SawPanel(Clone)/sureBtn", Game.Screen);
        Assert.DoesNotContain("GiveLandInfoView", Game.Screen);
    }

    [Fact]
    public void AHudButtonClosesTheGiftView()
    {
        // friendBtn stands for any HUD button, and the gift view must close when it is clicked.
        GiveLand();
        Game.Do("click friendBtn", "wait 0.2");
        Assert.DoesNotContain("GiveLandInfoView", Game.Screen);
    }

    [Theory]
    [InlineData("成功", "摇树成功!")]
    [InlineData("今天已经摇过了", "今天已经摇过了")]
    public void AcceptedInviteShakesTheTreeOnceThenGoesHome(string result, string prompt)
    {
        Game.Start();
        // A guest accepts system message 3005, whose $-separated ArgList starts with dbid 7.
        // Accepting loads dbid 7's lands with the ripe tree.
        Game.Do("click guestBtn", "wait 1", "server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1}, 1]", "click msgBtn", "wait 0.2",
            "server Friends.onAllSysMessage [\"普通消息\", [{\"MesaageUUID\":12,\"MessageID\":3005,\"time\":1766000100,\"Endtime\":0,\"ArgList\":\"7$小红$1900000000$0\"}]]",
            "wait 0.3", "click acceptBtn", "wait 0.2", "server Land.onAllLandInfo [7, [" + RipeTree + "], 1]", "wait 1.5",
            "tilt 0 0.5 0", "wait 0.1"); // a tilt is no shake
        Assert.False(Game.Sent("Friends.reqYaoShu [7,12]"));
        // Two tilts of 2 with a rest between them must still send exactly one request for message
        // 12 at dbid 7.
        Game.Do("tilt 0 2 0", "wait 0.1", "tilt 0 0 0", "wait 0.1", "tilt 0 2 0", "wait 0.1");
        Assert.Single(GameServer.Received, c => c.ToString() == "Friends.reqYaoShu [7,12]");
        Game.Do("server Friends.onYaoShu [\"" + result + "\"]", "wait 0.2");
        Assert.Contains("PromptView(Clone)/mTitle: \"" + prompt + "\"", Game.Screen);
        // Dismissing the prompt goes home whatever the result was: own data is requested and
        // goHomeBtn disappears.
        Game.Do("click mButtonOK", "wait 1.5");
        Assert.True(Game.Sent("Account.reqData [0]"));
        Assert.DoesNotContain("goHomeBtn", Game.Screen);
    }

    [Fact]
    public void ShakeCountdownShowsTheTimeLeftAndTheFriendsWhoAgreed()
    {
        // Server time is set to the real current time, so the end time 300 seconds later counts
        // down from about 5:00. After the one-second wait the text reads 04:59 or 05:00, which is
        // why the pattern uses 0[45].
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Game.Start();
        Game.Login();
        Game.Do("server Account.onData [{\"name\":\"阿明\",\"gender\":1,\"Icon\":1}, 7]", "server Land.onServerTime [" + now + "]",
            "server Land.onAllLandInfo [0, [{\"ID\":1,\"LandType\":101,\"ItemType\":1001,\"stage\":4}], 1]", // a tree to shake
            "click friendBtn", "wait 0.3", "server Friends.onOpenFriendList [\"成功\"]", Friends, "wait 0.3", "click inviteShakeBtn#1",
            "server Friends.onYaoShuStatus [[{\"DBID\":2,\"IsYao\":1},{\"DBID\":3,\"IsYao\":1}], [], " + (now + 300) + "]", "wait 1");
        // inviteShakeBtn#1 is 小刚's row, so the application names dbid 3. Both friends in the
        // status reply have IsYao 1, which shows as shakeCount 2.
        Assert.True(Game.Sent("Friends.reqApplyYaoShu [3]"));
        Assert.Matches("countdownText: \"0[45]:[0-9][0-9]\"", Game.Screen);
        Assert.Contains("shakeCount: \"2\"", Game.Screen);
    }
}
