/*
 * Drives the message centre, the notices and the wish and share activities with the player's
 * commands. The constants are system messages as the server sends them. In each, ArgList holds
 * $-separated fields read by position, and MesaageUUID identifies the message in requests and
 * replies. Login starts the game, logs in and sends account data. OpenMessages then opens the
 * message view and feeds the replies, and keepData lets a later run keep the saved files.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class MessagesTests
{
    /// <summary>
    /// Shake invite 3005: its first field, 7, is the farm visited on accepting.
    /// </summary>
    const string Shake = "{\"MesaageUUID\":12,\"MessageID\":3005,\"time\":1766000100,\"Endtime\":0,\"ArgList\":\"7$小红$1900000000$0\"}";
    /// <summary>
    /// Steal invite 3006: its fourth field, 9, is the farm checked and then visited.
    /// </summary>
    const string Steal = "{\"MesaageUUID\":13,\"MessageID\":3006,\"time\":1766000200,\"Endtime\":0,\"ArgList\":\"8$小刚$小李$9$0\"}";
    /// <summary>
    /// A gift lists item type and count pairs before its label, here type 1 with 500 and type 4
    /// with 1000. OneItemGift has a single pair.
    /// </summary>
    const string Gift = "{\"MesaageUUID\":21,\"MessageID\":6001,\"time\":1766000000,\"Endtime\":1900000000,\"ArgList\":\"1$500$4$1000$周榜第一\"}";
    const string OneItemGift = "{\"MesaageUUID\":22,\"MessageID\":6001,\"time\":1766000000,\"Endtime\":1900000000,\"ArgList\":\"3$300$周榜第三\"}";

    static void Login(bool keepData = false)
    {
        Game.Start(keepData);
        Game.Login();
        Game.Do("server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1}, 1]");
    }

    static void OpenMessages(params string[] replies) => OpenMessages(false, replies);

    static void OpenMessages(bool keepData, params string[] replies)
    {
        Login(keepData);
        Game.Do("click msgBtn", "wait 0.2");
        foreach (var reply in replies) Game.Do("server " + reply);
        Game.Do("wait 0.3");
    }

    [Fact]
    public void MessageCentreListsLogsAndGiftsAndTakesAGift()
    {
        // Message 3017 fills its template from ArgList, the name and then the count 3.
        OpenMessages("Friends.onAllSysMessage [\"普通消息\", [{\"MesaageUUID\":11,\"MessageID\":3017,\"time\":1766000000,\"Endtime\":0,\"ArgList\":\"小明$3\"}]]",
            "Friends.onAllSysMessage [\"邮箱奖励\", [" + Gift + "," + OneItemGift + "]]", "Friends.onReadMessage [2, 0, 1]");
        // Opening the view asks for the gift mailbox and marks the common messages read.
        Assert.True(Game.Sent("Friends.reqAllSysMessage [\"邮箱奖励\"]"));
        Assert.True(Game.Sent("Friends.reqReadMessage [\"普通消息\"]"));
        Assert.Contains("小明偷走了你3个果实", Game.Screen);
        Assert.Contains("MsgImage/MsgNumText: \"3\"", Game.Screen);
        // A plain btn_get is the first gift, 21, and btn_get#1 picks the second, 22.
        Game.Do("click giftTgl", "click btn_get", "server Friends.onMessageAward [\"已领取\", 21]", "wait 0.2");
        Assert.True(Game.Sent("Friends.reqMessageAward [21]"));
        Assert.Contains("item2/txt_num2: \"x10\"", Game.Screen); // e-coins shown /100, the gift kept after a refusal
        Assert.Equal(2, Regex.Matches(Game.Screen, "txt_time: \"\\d+天\"").Count); // time left, though they came while the tab was hidden
        Game.Do("click btn_get#1", "server Friends.onMessageAward [\"成功\", 22]", "wait 0.2"); // the one-item mail
        Assert.True(Game.Sent("Friends.reqMessageAward [22]"));
        Assert.Contains("领取成功", Game.Screen);
        // Once gift 21 is also taken, no claim button remains.
        Game.Do("click btn_get", "server Friends.onMessageAward [\"成功\", 21]", "wait 0.2");
        Assert.DoesNotContain("btn_get", Game.Screen);
    }

    [Fact]
    public void ShakeInviteAcceptedVisitsTheFriendAndRefusedIsMarked()
    {
        OpenMessages("Friends.onAllSysMessage [\"普通消息\", [" + Shake + "]]");
        // Refusing sends farm 7, UUID 12 and 2. Accepting, below, sends 1, visits farm 7 and
        // closes the view.
        Game.Do("click refuseBtn");
        Assert.True(Game.Sent("Friends.reqAcceptYaoShu [7,12,2]"));
        Assert.Contains("(已拒绝)", Game.Screen);
        // OpenMessages restarts the game, so the same message arrives fresh.
        OpenMessages("Friends.onAllSysMessage [\"普通消息\", [" + Shake + "]]");
        Game.Do("click acceptBtn", "wait 0.2");
        Assert.True(Game.Sent("Friends.reqAcceptYaoShu [7,12,1]"));
        Assert.True(Game.Sent("Land.reqAllLandInfo [7]"));
        Assert.DoesNotContain("MessageView", Game.Screen);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void StealInviteVisitsOnlyWhenTheServerStillAllowsIt(int canSteal, bool visits)
    {
        // Accepting first asks the server, with farm 9 and UUID 13. Only a reply of 1 leads to the
        // visit, and 0 shows the refusal toast.
        OpenMessages("Friends.onAllSysMessage [\"普通消息\", [" + Steal + "]]");
        Game.Do("click acceptBtn", "wait 0.1");
        Assert.True(Game.Sent("Friends.reqCheckMessageCanSteal [1,9,13]"));
        Game.Do("server Friends.onCheckMessageCanSteal [" + canSteal + ", 13]", "wait 0.2");
        Assert.Equal(visits, Game.Sent("Land.reqAllLandInfo [9]"));
        Assert.Equal(!visits, Game.Screen.Contains("已经不能偷树了"));
    }

    [Fact]
    public void OnAStrangersFarmFromAStealInviteAFriendsMenuOpens()
    {
        OpenMessages("Friends.onAllSysMessage [\"普通消息\", [" + Steal + "]]");
        // Accepting visits farm 9, whose owner is not in the friend list, and onCheckCanSteal lets
        // friend 2 steal there.
        Game.Do("click acceptBtn", "server Friends.onCheckMessageCanSteal [1, 13]", "server Friends.onCheckCanSteal [[{\"DBID\":2,\"CanSteal\":1}], 9]",
            "click friendBtn", "server Friends.onOpenFriendList [\"成功\"]", "wait 0.3",
            "server Friends.onFriendList [[{\"uid\":\"u2\",\"online\":1,\"DBID\":2,\"Name\":\"小红\",\"Icon\":1,\"gender\":2,\"CanSteal\":1,\"Accept\":0,\"CanStroke\":0}], 1]",
            "wait 0.3", "click FriendItem(Clone)");
        Assert.Contains("inviteStoleBtn: sprite Button_mid-orange button", Game.Screen); // not invited to farm 9 yet
    }

    [Fact]
    public void PushMessageToJsonGivesItsFields()
    {
        // ToJson writes the message text under messageStr.
        Assert.Contains("\"messageStr\":\"小明$3\"", new PushMessage(11, "小明$3", 0, PushType.common, 3017, 0).ToJson());
    }

    [Fact]
    public void NewerNoticesLightTheDotAndListNewestFirstWithPreviousAndNext()
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "[{\"timestamp\":1765000000,\"type\":1,\"title\":\"维护公告\",\"content\":\"停服两小时\"}," +
            "{\"timestamp\":1766000000,\"type\":2,\"title\":\"新活动\",\"content\":\"许愿树上线\"}]");
        // The notices are served from this file: an older one and a newer one by timestamp.
        StandInSettings.NoticesFile = file;
        try
        {
            File.Delete(Path.Combine(UnityEngine.Application.persistentDataPath, "Notice")); // the notices kept from before
            // the HUD is shown before the notices arrive: its next show, coming home from a friend's farm, has the dot
            OpenMessages("Friends.onAllSysMessage [\"普通消息\", [" + Shake + "]]");
            // Accepting the shake invite visits farm 7, and going home shows the HUD again, after
            // the notices came in.
            Game.Do("click acceptBtn", "server Land.onAllLandInfo [7, [{\"ID\":1,\"LandType\":101}], 1]", "click goHomeBtn", "wait 0.2");
            Assert.Contains("NoticeImag: sprite redDot", Game.Screen);
            Game.Do("click announcementBtn", "wait 0.2");
            var screen = Game.Screen;
            Assert.True(screen.IndexOf("新活动") < screen.IndexOf("维护公告"));
            // The notice entered is the older one: it has no right arrow, and its left arrow leads
            // to the newer one.
            Game.Do("click btn_Enter", "wait 0.2");
            Assert.Contains("txt_content: \"停服两小时\"", Game.Screen);
            Assert.DoesNotContain("btn_Right", Game.Screen);
            Game.Do("click btn_Left");
            Assert.Contains("txt_content: \"许愿树上线\"", Game.Screen);
            Game.Do("click btn_Back");
            Assert.DoesNotContain("txt_content", Game.Screen);

            OpenMessages(keepData: true, "Friends.onAllSysMessage [\"普通消息\", [" + Shake + "]]"); // the same notices: kept, no dot
            Game.Do("click acceptBtn", "server Land.onAllLandInfo [7, [{\"ID\":1,\"LandType\":101}], 1]", "click goHomeBtn", "wait 0.2");
            Assert.DoesNotContain("NoticeImag", Game.Screen);
        }
        finally
        {
            // Reset in finally even when an assertion fails, so no later test reads this file.
            StandInSettings.NoticesFile = null;
            File.Delete(file);
        }
    }

    [Fact]
    public void FreeWishStopsOnThePrizeAndShowsTheRewardThenTooFewECoinsAreRefused()
    {
        Login();
        // Task 3 with CanAward 1 lights the wish dot, and the free start sends task 3 with 0.
        Game.Do("server Task.onTaskList [[{\"TaskType\":3,\"FinishNum\":2,\"CanAward\":1,\"Endtime\":0}]]", "wait 0.2");
        Assert.Contains("WishImag: sprite redDot", Game.Screen);
        Game.Do("click activityBtn", "wait 0.2", "click BtnFreeStart");
        Assert.True(Game.Sent("Task.reqTaskAward [3,0]"));
        // The award names prize 5. The twenty seconds let the spin stop, after which exactly one
        // light is lit, and its name is prize 5's in WishTreeModel.
        Game.Do("server Task.onTaskAward [\"成功\", 3, 5, [{\"ItemType\":4,\"ItemNum\":1000}]]", "wait 20");
        var lit = System.Linq.Enumerable.Single(Game.Screen.Split('\n'), line => line.EndsWith("/lightImg: sprite light"));
        var prize = lit.Substring(0, lit.Length - "/lightImg: sprite light".Length);
        Assert.Contains(prize + "/nametxt: \"" + WishTreeModel.All.Find(m => m.id == 5).name + "\"", Game.Screen);
        Assert.Contains("AwardItem(Clone)/NameTxt: \"E币\"", Game.Screen);
        // A task update with CanAward 0 clears the dot.
        Game.Do("click BackBtn", "server Task.onTaskInfo [{\"TaskType\":3,\"FinishNum\":2,\"CanAward\":0,\"Endtime\":0}]", "wait 0.2");
        Assert.DoesNotContain("WishImag", Game.Screen);
        // Clearing the log lets the last assertion see that the paid start sent nothing.
        GameServer.Received.Clear();
        Game.Do("click BtnPayStart", "wait 0.2");
        Assert.Contains("E币不足，无法许愿", Game.Screen);
        Assert.False(Game.Sent("Task.reqTaskAward [3,0]"));
    }

    [Fact]
    public void ShareToWeChatFinishesTheTaskAndTheFirstTierIsClaimed()
    {
        Login();
        Game.Do("server Task.onTaskList [[{\"TaskType\":1,\"FinishNum\":0,\"CanAward\":0,\"Endtime\":0}]]");
        CoreFramework.TMessage.Notify<ShowActivityViewMsg>(); // no sender in src: the lead's open question
        Game.Do("wait 0.2", "click ShareBtn");
        // Sharing is refused until the download link has been copied.
        Assert.Contains("游戏下载链接尚未复制", Game.Screen);
        // Copying, then sharing to WeChat, reports task 1 as finished.
        Game.Do("click CopyBtn", "click ShareBtn", "click weichatBtn", "wait 0.2");
        Assert.True(Game.Sent("Task.reqFinishTask [1]"));
        // FinishNum 1 makes the first tier claimable. Claiming sends task 1 and tier 1, and after
        // the award that tier's button is gone.
        Game.Do("server Task.onFinishTask [{\"TaskType\":1,\"FinishNum\":1,\"CanAward\":4,\"Endtime\":0}]", "wait 0.2");
        Assert.Contains("GetBtn1: sprite Button_big-orange button", Game.Screen); // the first tier (1 share) can be claimed
        Game.Do("click GetBtn1");
        Assert.True(Game.Sent("Task.reqTaskAward [1,1]"));
        Game.Do("server Task.onTaskAward [\"成功\", 1, 1, []]", "wait 0.2");
        Assert.Contains("AwardItem(Clone)/numTxt: \"x10\"", Game.Screen); // the reward popup: 10 diamonds
        Assert.DoesNotContain("GetBtn1", Game.Screen);
        // Closing the award popup removes its items.
        Game.Do("click AwardView(Clone)/BackBtn");
        Assert.DoesNotContain("AwardItem", Game.Screen);
    }
}
