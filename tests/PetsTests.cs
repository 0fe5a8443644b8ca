/*
 * Checks the fence pets and the hired guardian on the player's own farm through the Game script
 * runner. Home logs in with coins, a diamond count and server time 1700000000. Each test then
 * plays Pet, Land and Friends replies, clicks UI objects, and inspects Game.Screen and the
 * requests that Game.Sent reports.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PetsTests
{
    /// <summary>Logs in on the own farm with 50 diamonds at server time 1700000000.</summary>
    static void Home(int diamonds = 50)
    {
        Game.Start();
        Game.Login();
        Game.Do("server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":5000,\"diamond\":" + diamonds + "}, 1]",
            "server Land.onServerTime [1700000000]");
    }

    [Fact]
    public void FencePetsShowTheirCountdownAndARipeOneClickedIsHarvested()
    {
        Home();
        // Pet 77 ends 600 s after the server time, so it is still growing. Pet 78 ended 10000 s
        // before it, so it is ripe, and only pet 78 gets a harvest hand.
        Game.Do("server Pet.onAllPetInfo [0, [{\"UUID\":77,\"PetType\":4001,\"Endtime\":1700000600}]]",
            "server Pet.onAddPet [{\"UUID\":78,\"PetType\":4001,\"Endtime\":1699990000}]", "wait 1.2");
        Assert.Equal(2, Regex.Matches(Game.Screen, @"petRoot/snake\(Clone\): clickable").Count);
        Assert.Single(Regex.Matches(Game.Screen, "harvestHandBtn: button")); // the ripe one's hand
        Game.Do("click snake(Clone)#1", "wait 1.1");
        // The growing pet's remaining 600 s is shown as 10 minutes, and clicking it sends no
        // harvest.
        Assert.Contains("FencePetUIView(Clone)/remainTimeTxt: \"10分\"", Game.Screen);
        Assert.False(Game.Sent("Pet.reqPetHarvest [77]"));
        Game.Do("click snake(Clone)#2", "server Pet.onDelPet [78]", "wait 0.1");
        Assert.True(Game.Sent("Pet.reqPetHarvest [78]"));
        Assert.Contains("收获成功，获得游戏币500", Game.Screen);
        Assert.Single(Regex.Matches(Game.Screen, @"petRoot/snake\(Clone\)"));
    }

    [Fact]
    public void GuardianIsHiredRoamsShowsItsLogAndBubbleAndExpires()
    {
        Home();
        // GJEndtime 1700604800 lies 604800 s after the server time, exactly seven days, which the
        // view shows as 7 days 0 hours 0 minutes.
        Game.Do("server Friends.onAllSysMessage [\"管家日志\", [{\"MesaageUUID\":51,\"MessageID\":5001,\"time\":1699990000,\"Endtime\":0,\"ArgList\":\"3\"}]]",
            "server Land.onGJInfo [1, {\"GJType\":0}, 0]", "click guardianBtn", "click buyBtn0", "click mButtonOK",
            "server Land.onGJInfo [1, {\"GJType\":5001,\"GJEndtime\":1700604800,\"GJGetEndtime\":1700003600}, 0]",
            "server bags.onBuyItem [\"成功\", {\"ItemUID\":91,\"ItemType\":5001,\"ItemNum\":1}]", "wait 1");
        Assert.True(Game.Sent("bags.reqBuyItem [5001,1]"));
        Assert.Contains("SevenText: \"剩余工作时间:7天0小时0分\"", Game.Screen);
        var guardian = Player.FindObject("guardian(Clone)").transform;
        var start = guardian.position;
        Game.Do("click BuyGuardian(Clone)/closeBtn", "wait 2");
        Assert.NotEqual(start, guardian.position); // it walks the roads
        Game.Do("click guardian(Clone)");
        Assert.Contains("GuardianLogView(Clone)/logRoot/CommonMsgItem(Clone)/CommonMsgRow(Clone)/detailText: \"帮你收获了3个E币\"", Game.Screen);
        // A new 5001 system message pops up a prompt that carries its ArgList count, 5.
        Game.Do("click GuardianLogView(Clone)/closeBtn",
            "server Friends.onSysMessage [{\"MesaageUUID\":52,\"MessageID\":5001,\"time\":1700000100,\"Endtime\":0,\"ArgList\":\"5\"}]");
        Assert.Contains("mTitle: \"主人,我刚刚帮你收获了5个E币\"", Game.Screen);
        // GJType 0 with a trailing 1 brings up the expiry prompt and removes the guardian from the
        // scene.
        Game.Do("click mButtonOK", "server Land.onGJInfo [1, {\"GJType\":0}, 1]", "wait 1");
        Assert.Contains("mTitle: \"您雇佣的管家已经到期了\"", Game.Screen);
        Assert.DoesNotContain("guardian(Clone)", Game.Screen);
    }

    [Fact]
    public void HiringIsRefusedWithTooFewDiamondsAndWhileAGuardianWorks()
    {
        Home(diamonds: 20);
        // 20 diamonds are too few to hire, so the top-up view opens instead of a purchase.
        Game.Do("click guardianBtn", "click buyBtn0", "click mButtonOK", "wait 0.1");
        Assert.Contains("您的钻石不足，请及时兑换", Game.Screen);
        Assert.Contains("BuyEggView(Clone)", Game.Screen);
        // While a 5002 guardian is working, the second hire button is refused and no buy request
        // is sent at all.
        Game.Do("click BackBtn", "server Land.onGJInfo [1, {\"GJType\":5002,\"GJEndtime\":1702592000}, 0]",
            "server bags.onBuyItem [\"成功\", {\"ItemUID\":92,\"ItemType\":5002,\"ItemNum\":1}]", "click buyBtn1", "wait 0.1");
        Assert.Contains("已经雇佣管家了", Game.Screen);
        Assert.DoesNotContain(GameServer.Received, c => c.ToString().StartsWith("bags.reqBuyItem"));
    }
}
