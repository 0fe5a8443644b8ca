// Friends: the panel, the friend list, a row's menu, friend requests and discover, driven as the player does.
using System;
using Xunit;

public class FriendsTests
{
    /// <summary>
    /// Builds one friend as the server sends it: uid is u plus the DBID, and online, CanSteal and
    /// Accept are used as 0 or 1.
    /// </summary>
    static string Friend(int dbid, string name, int online, int canSteal = 0, int accept = 0) =>
        "{\"uid\":\"u" + dbid + "\",\"online\":" + online + ",\"DBID\":" + dbid + ",\"Name\":\"" + name + "\",\"Icon\":1,\"gender\":2,\"CanSteal\":" + canSteal + ",\"Accept\":" + accept + ",\"CanStroke\":0}";
    /// <summary>
    /// MessageType decides what a request row's close button sends: type 0 cancels and type 1
    /// refuses, as the requests test shows.
    /// </summary>
    static string Request(int dbid, string name, int type) =>
        "{\"DBID\":" + dbid + ",\"Name\":\"" + name + "\",\"Icon\":1,\"gender\":1,\"MessageType\":" + type + "}";

    /// <summary>An account login (dbid 7) with the given replies, then the HUD's friend button.</summary>
    static void OpenPanel(params string[] replies)
    {
        // The account's own DBID is 7, which the search test expects to be refused as self.
        Game.Start();
        Game.Login();
        Game.Do("server Account.onData [{\"name\":\"阿明\",\"gender\":1,\"Icon\":1}, 7]");
        foreach (var reply in replies) Game.Do("server " + reply);
        Game.Do("click friendBtn", "wait 0.3");
    }

    /// <summary>
    /// The success reply must come before the list, because a no-friends reply makes the client
    /// skip reqFriendList.
    /// </summary>
    static void OpenList(params string[] friends) =>
        Game.Do("server Friends.onOpenFriendList [\"成功\"]", "server Friends.onFriendList [[" + string.Join(",", friends) + "], 1]", "wait 0.3");

    [Fact]
    public void PanelShowsThreeTabsAndTheUnreadCount()
    {
        // The list tab is selected on opening, so the other two tabs show unchecked.
        OpenPanel("Friends.onNoReadFriendNum [3]");
        Assert.Contains("FriendView(Clone)/unreadTxt: \"3\"", Game.Screen);
        Assert.Contains("requestsTab: [ ]", Game.Screen);
        Assert.Contains("discoverTab: [ ]", Game.Screen);
        Assert.True(Game.Sent("Friends.reqOpenFriendList [\"friend\"]"));
        Game.Do("click requestsTab");
        Assert.Contains("listTab: [ ]", Game.Screen);
    }

    [Fact]
    public void GuestSeesOnlyTheListAndAsksForNoFriends()
    {
        Game.Start();
        Game.Do("click guestBtn", "wait 0.5", "click friendBtn", "wait 0.3");
        Assert.Contains("listTab: [x]", Game.Screen);
        Assert.DoesNotContain("requestsTab", Game.Screen);
        Assert.False(Game.Sent("Friends.reqOpenFriendList [\"friend\"]"));
    }

    [Fact]
    public void ListShowsFriendsInvitesToShakeAndDeletes()
    {
        // Own plot 1 is at stage 4 before the list opens.
        OpenPanel("Land.onAllLandInfo [0, [{\"ID\":1,\"LandType\":101,\"ItemType\":1001,\"stage\":4}], 1]");
        OpenList(Friend(2, "小红", 1, canSteal: 1), Friend(3, "小刚", 0, accept: 1));
        Assert.True(Game.Sent("Friends.reqFriendList []"));
        Assert.Contains("nicknameText: \"小红\"", Game.Screen);
        Assert.Contains("canStoleObj: sprite canStole", Game.Screen);
        // In the status reply only DBID 2 has IsYao 0, and only reqApplyYaoShu [2] is asserted.
        // After the reply, no invite button is left.
        Game.Do("click inviteShakeBtn", "server Friends.onYaoShuStatus [[{\"DBID\":2,\"IsYao\":0},{\"DBID\":3,\"IsYao\":1}], [], 1766059200]", "wait 0.2");
        Assert.True(Game.Sent("Friends.reqApplyYaoShu [2]"));
        Assert.DoesNotContain("inviteShakeBtn", Game.Screen);
        // Deleting asks through the dialog first, and the row goes only once onDelFriend names
        // DBID 3.
        Game.Do("click FriendItem(Clone)/closeBtn", "click mButtonOK", "server Friends.onDelFriend [\"成功\", 3]", "wait 0.2");
        Assert.True(Game.Sent("Friends.reqDelFriend [3]"));
        Assert.DoesNotContain("小刚", Game.Screen);
    }

    [Fact]
    public void NoFriendsShowsTheEmptyList()
    {
        OpenPanel();
        // With a no-friends reply, the empty picture shows and no list request is sent.
        Game.Do("server Friends.onOpenFriendList [\"没有好友\"]", "wait 0.2");
        Assert.Contains("friendListView/withoutFriends: sprite withoutFriends", Game.Screen);
        Assert.False(Game.Sent("Friends.reqFriendList []"));
    }

    [Fact]
    public void ItemMenuGoesToTheFarmAndInvitesToStealOnceAMinute()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        OpenPanel("Land.onServerTime [" + now + "]");
        // Rows follow the reply's order, so the last row is DBID 2. On the own farm its menu
        // offers land but no steal invite.
        OpenList(Friend(3, "小刚", 1), Friend(2, "小红", 1));
        Game.Do("click FriendItem(Clone)", "wait 0.1"); // the last row
        Assert.Contains("FriendItemMenuView(Clone)/giveLandBtn", Game.Screen);
        Assert.DoesNotContain("inviteStoleBtn", Game.Screen);
        string sent = ""; // giving land and a skin only ask for their own screens
        Action<ShowSmallestGiveLandMsg> land = m => sent += "land ";
        Action<ShowGiveFriendSkinMsg> skin = m => sent += "skin " + m.info.nickname;
        CoreFramework.TMessage.AddListener(land);
        CoreFramework.TMessage.AddListener(skin);
        // Giving land and giving a skin only raise bus messages, caught here. The skin message
        // carries the clicked row's nickname.
        Game.Do("click giveLandBtn", "click FriendItem(Clone)", "click FriendItem(Clone)", "click giveSkinBtn");
        CoreFramework.TMessage.RemoveListener(land);
        CoreFramework.TMessage.RemoveListener(skin);
        Assert.Equal("land skin 小红", sent);
        // Going to farm 2 asks for its plots, then asks whether the other friend, DBID 3, may
        // steal there.
        Game.Do("click GiveFriendSkinView(Clone)/CloseBtn", "click FriendItem(Clone)", "click FriendItem(Clone)", "click gotoFarmBtn", "server Land.onAllLandInfo [2, [], 1]", "wait 0.5");
        Assert.True(Game.Sent("Land.reqAllLandInfo [2]"));
        Assert.True(Game.Sent("Friends.reqCheckCanSteal [[3],2]"));

        // on 小红's farm: 小刚 (offline, now the last row) may be invited to steal, then not again within a minute
        Game.Do("server Friends.onCheckCanSteal [[{\"DBID\":3,\"CanSteal\":1}], 2]", "click friendBtn", "wait 0.1");
        OpenList(Friend(2, "小红", 1), Friend(3, "小刚", 0));
        // The steal invite sends the friend, the farm and the owner's name, after which the button
        // is greyed.
        Game.Do("click FriendItem(Clone)", "click inviteStoleBtn", "click FriendItem(Clone)", "click FriendItem(Clone)");
        Assert.True(Game.Sent("Friends.reqApplySteal [3,2,\"小红\"]"));
        Assert.Contains("inviteStoleBtn: sprite TY_Button_hy04b button (off)", Game.Screen);
        // Moving the server time 120 s past the invite, more than a minute, lights the button
        // again.
        Game.Do("server Land.onServerTime [" + (now + 120) + "]", "click FriendItem(Clone)", "click FriendItem(Clone)");
        Assert.Contains("inviteStoleBtn: sprite Button_mid-orange button", Game.Screen);
    }

    [Fact]
    public void RequestsAreAcceptedRejectedAndCancelled()
    {
        OpenPanel();
        Game.Do("server Friends.onOpenFriendList [\"没有好友\"]", "click requestsTab",
            "server Friends.onFriendMessageList [[" + Request(4, "小李", 1) + "," + Request(5, "小王", 0) + "], 1]", "wait 0.2");
        Assert.True(Game.Sent("Friends.reqFriendMessageList []"));
        // Confirming answers with 1. The friend joins the list from onAddFriend, and the request
        // row goes with onDelFriendMessage.
        Game.Do("click confirmBtn", "server Friends.onAddFriend [\"成功\", " + Friend(4, "小李", 1) + "]", "server Friends.onDelFriendMessage [4]", "wait 0.2");
        Assert.True(Game.Sent("Friends.reqRespondAddFriend [4,1]"));
        Assert.DoesNotContain("nicknameTxt: \"小李\"", Game.Screen);
        Assert.Contains("friendListView/itemRoot/FriendItem(Clone)/nicknameText: \"小李\"", Game.Do("click listTab", "show"));
        Game.Do("click requestsTab");
        // The type 0 row is cancelled, while the new type 1 request from onAddFriendMessage is
        // refused with 0 by its close button.
        Game.Do("click FriendMessageItem(Clone)/closeBtn", "click mButtonOK", "server Friends.onDelFriendMessage [5]",
            "server Friends.onAddFriendMessage [" + Request(6, "小周", 1) + "]", "wait 0.2");
        Assert.True(Game.Sent("Friends.reqCancelAddFriend [5]"));
        Assert.Contains("nicknameTxt: \"小周\"", Game.Screen);
        Game.Do("click FriendMessageItem(Clone)/closeBtn", "click mButtonOK");
        Assert.True(Game.Sent("Friends.reqRespondAddFriend [6,0]"));
    }

    [Fact]
    public void DiscoverShowsRecommendationsAppliesAndKeepsTheRequests()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        OpenPanel("Land.onServerTime [" + now + "]",
            "Friends.onFriendApplyList [[" + Request(8, "小吴", 0) + "], " + (now + 3600) + "]");
        // The recommendations arrived before the panel opened, with a refresh time an hour after
        // the server time. The 1.1 s wait lets the countdown tick.
        Game.Do("click requestsTab", "server Friends.onFriendMessageList [[" + Request(5, "小王", 0) + "], 1]", "click discoverTab", "wait 1.1");
        Assert.Matches("推荐好友于(1小时00分00|0小时59分5[0-9])秒刷新", Game.Screen); // by the phone's clock
        Assert.Contains("nicknameTxt: \"小吴\"", Game.Screen);
        Assert.Contains("nicknameTxt: \"小王\"", Game.Do("click requestsTab", "show")); // clearing the recommendations keeps the requests
        Game.Do("click discoverTab");
        // Applying from discover sends 1 as the second value, where the ID search sends 0. The row
        // goes once onDelFriendApply names it.
        Game.Do("click applyBtn", "server Friends.onAddFriend [\"申请成功\", " + Friend(8, "小吴", 0) + "]", "server Friends.onDelFriendApply [8]", "wait 0.2");
        Assert.True(Game.Sent("Friends.reqAddFriend [8,1]"));
        Assert.Contains("已向该玩家发送好友申请", Game.Screen);
        Assert.DoesNotContain("nicknameTxt: \"小吴\"", Game.Screen);
    }

    [Theory]
    [InlineData("12a", "id不合法, 请重新输入!")]
    [InlineData("7", "不能添加自己为好友")]
    [InlineData("0", "该玩家不存在")]
    [InlineData("2", "对方已经是你的好友了!")]
    [InlineData("9", "已成功向<color=#458d6d>小郑</color>发送好友申请")]
    public void SearchChecksTheIdBeforeApplying(string id, string answer)
    {
        // Every ID but 9 is refused on the client: 12a fails the check, 7 is the own DBID, 0 has
        // no player and 2 is already listed. Only 9 sends a request and gets the toast naming the
        // player.
        OpenPanel();
        OpenList(Friend(2, "小红", 1));
        Game.Do("click discoverTab", "type dbidInput " + id, "click requestBtn", "wait 0.1");
        Assert.Equal(id == "9", Game.Sent("Friends.reqAddFriend [" + id + ",0]"));
        if (id == "9") Game.Do("server Friends.onAddFriend [\"申请成功\", " + Friend(9, "小郑", 0) + "]", "wait 0.2");
        Assert.Contains(answer, Game.Screen);
    }

    [Fact]
    public void TheListsRightArrowTurnsToTheLastPageInOneStep()
    {
        OpenPanel();
        // Seven friends fill more than one page, and one click on the right arrow reaches the last
        // page.
        OpenList(Array.ConvertAll(new[] { 2, 3, 4, 5, 6, 8, 9 }, dbid => Friend(dbid, "友" + dbid, 1)));
        Game.Do("click friendListView/rightBtn", "wait 1");
        Assert.Contains("friendListView/leftBtn: button", Game.Screen);
        Assert.DoesNotContain("friendListView/rightBtn", Game.Screen);
    }
}
