/*
 * Drives the feed-pet pens screen end to end through the Game script runner. Each test first calls
 * Pens, which logs in, pushes account, server time, bag and four-pen farm data, and opens the pens
 * room. It then clicks UI objects, plays scripted server replies, and checks both the requests
 * that Game.Sent reports and the text dump in Game.Screen. Pens is also reused by ShopTests to
 * reach the feed-pet warehouse.
 */
using Xunit;

public class PensTests
{
    /// <summary>Logs in with coins and opens the pens from the room button: pen 1 eating (stage 3, 10 min left), pen 2
    /// hungry, pen 3 empty, pen 4 ripe, pens 5-6 not bought.</summary>
    internal static void Pens(int coins = 20000, string items = "")
    {
        Game.Start();
        Game.Login();
        // Pen 1's end times lie 600 s after the server time sent just before, which matches its
        // stageSurplusTime. Pens 5 and 6 are left out of the list, the unbought state the summary
        // describes.
        Game.Do("server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":" + coins + "}, 1]",
            "server Land.onServerTime [1700000000]",
            "server bags.onBags [1, [" + items + "], 1]", "click FeetPetRoomBtn",
            "server Farm.onAllFarmInfo [0, [{\"ID\":1,\"ItemType\":4050,\"stage\":3,\"stageSurplusTime\":600,\"stageEndTime\":1700000600,\"eatEndtime\":1700000600}," +
            "{\"ID\":2,\"ItemType\":4050,\"stage\":1},{\"ID\":3},{\"ID\":4,\"ItemType\":4050,\"stage\":7}], 1]", "wait 0.1");
    }

    [Fact]
    public void PensShowTheirStatesBuyCollectAndTooFewCoinsOpenTheShop()
    {
        Pens();
        var screen = Game.Screen;
        // A stageSurplusTime of 600 s renders as 00:10:00, and the stage value 3 renders as the
        // fourth-stage label, one past the stage number.
        Assert.Contains("progressTxt: \"剩余 00:10:00\"", screen);
        Assert.Contains("stageTxt: \"第四阶段\"", screen);
        Assert.Contains("hungryObj/hungryTxt: ", screen); // the hungry pen chatters
        Game.Do("wait 1.1");
        // After 1.1 s one whole second has passed, so 600 − 1 = 599 s shows as 00:09:59.
        Assert.Contains("progressTxt: \"剩余 00:09:59\"", Game.Screen); // the game clock runs the countdown
        // Pen 4 is ripe (stage 7), so its button claims with reqGetAward [4]. buyBtn#1 belongs to
        // the first unbought pen, pen 5.
        Game.Do("click siliaoBtn#4", "server Farm.onGetAward [\"成功\"]", "click buyBtn#1", "click mButtonOK",
            "server Farm.onBuyFarm [\"成功\"]", "wait 0.1");
        Assert.True(Game.Sent("Farm.reqGetAward [4]"));
        Assert.True(Game.Sent("Farm.reqBuyFarm [5]"));
        Assert.Contains("金鸡收获成功", Game.Screen);
        Game.Do("server Farm.onBuyFarm [\"游戏币不足\"]", "wait 0.1"); // a refused purchase says why
        Assert.Contains("游戏币不足", Game.Screen);
        // With only 5000 coins, pen 6 is not bought: no reqBuyFarm [6] is sent and the shop opens
        // on its coins tab instead.
        Game.Do("server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":5000}, 1]", "click buyBtn#2", "click mButtonOK", "wait 0.1");
        Assert.False(Game.Sent("Farm.reqBuyFarm [6]"));
        Assert.Contains("ShopView(Clone)/toggle_coins: [x]", Game.Screen);
    }

    [Fact]
    public void HungryPenFeedsThePickedFodderAndAnEmptyTabLinksToTheFeedShop()
    {
        Pens(items: "{\"ItemUID\":31,\"ItemType\":2011,\"ItemNum\":2}");
        Game.Do("click siliaoBtn#2", "click FodderItem(Clone)", "click confirmBtn");
        Assert.Contains("让金鸡成长<color=#228271>1小时</color>", Game.Screen);
        Game.Do("click mButtonOK", "server Farm.onEatfodder [\"成功\"]", "wait 0.1");
        // The request carries pen 2, fodder type 2011 and one pack.
        Assert.True(Game.Sent("Farm.reqEatfodder [2,2011,1]"));
        Assert.Contains("喂食成功", Game.Screen);
        // Setting UID 31's count to zero empties the warehouse fodder tab, which then offers the
        // feed-shop link.
        Game.Do("server bags.onItemInfo [{\"ItemUID\":31,\"ItemType\":2011,\"ItemNum\":0}]", "click warehouseToggle", "click gotoShopBtn");
        Assert.Contains("FeedPetShopView(Clone)/fodder_Parent/FeedShopItem(Clone)/txt_name: \"普通饲料\"", Game.Screen);
    }

    [Fact]
    public void FeedShopBuysFodderForCoinsAndSendsTheShortOfDiamondsToTopUp()
    {
        Pens();
        Game.Do("click FeedPetView(Clone)/shopBtn", "click btn_pay#1", "click buySeedConfirmBtn",
            "server bags.onItemInfo [{\"ItemUID\":31,\"ItemType\":2011,\"ItemNum\":1}]",
            "server bags.onBuyItem [\"成功\", {\"ItemUID\":31,\"ItemType\":2011,\"ItemNum\":1}]", "wait 0.1");
        Assert.True(Game.Sent("bags.reqBuyItem [2011,1]"));
        Assert.Contains("txt_num: \"目前拥有数量：1\"", Game.Screen);
        Assert.Contains("购买成功, 获得1包普通饲料", Game.Screen);
        // Pens sends no diamond amount, so the diamond pay button is refused and the top-up view
        // BuyEggView opens.
        Game.Do("click btn_pay#2", "wait 0.1");
        Assert.Contains("钻石不足，请及时充值", Game.Screen);
        Assert.Contains("BuyEggView(Clone)", Game.Screen);
    }

    [Fact]
    public void MyPetStartsBreedingInTheEmptyPenOnlyWithAChicken()
    {
        Pens();
        Game.Do("click FeetBut", "click btn_farm", "wait 0.1");
        Assert.Contains("txt_priceValue: \"1～10\"", Game.Screen);
        Assert.Contains("当前没有动物，请及时抓捕", Game.Screen);
        Game.Do("server bags.onItemInfo [{\"ItemUID\":41,\"ItemType\":4050,\"ItemNum\":2}]", "click FeetBut", "click btn_farm", "click mButtonOK",
            "server Farm.onFeeding [\"成功\"]", "wait 0.1");
        // Confirming targets pen 3, the only empty pen in the fixture, with the chicken type 4050
        // that the bag now holds.
        Assert.True(Game.Sent("Farm.reqFeeding [3,4050]"));
        Assert.Contains("养殖成功", Game.Screen);
    }

    [Fact]
    public void FriendListVisitsAFriendsPensStrokesAndGoesHome()
    {
        Pens();
        // Clicking the friend requests their pens by DBID 2002. Stroking pen 1 after 3.5 s sends
        // the pen ID together with the owner's DBID.
        Game.Do("click FeedPetView(Clone)/friendBtn", "server Friends.onOpenFriendList [\"成功\"]",
            "server Friends.onFriendList [[{\"uid\":\"u2\",\"online\":1,\"DBID\":2002,\"Name\":\"阿花\",\"Icon\":2,\"gender\":2,\"CanStroke\":1}], 1]",
            "wait 0.3", "click FeetFriendItem(Clone)",
            "server Farm.onAllFarmInfo [2002, [{\"ID\":1,\"ItemType\":4050,\"stage\":2,\"stageSurplusTime\":600,\"stageEndTime\":1700000600,\"eatEndtime\":1700000600}], 1]",
            "wait 0.1", "click petBtn#1", "wait 3.5", "server Farm.onStroke [\"今日抚摸次数已满\"]", "wait 0.1");
        Assert.True(Game.Sent("Friends.reqOpenFriendList [\"farm\"]"));
        Assert.True(Game.Sent("Farm.reqAllFarmInfo [2002]"));
        Assert.True(Game.Sent("Farm.reqStroke [1,2002]"));
        Assert.Contains("今日抚摸次数已满", Game.Screen);
        Assert.DoesNotContain("/buyBtn", Game.Screen); // a friend's unbought pens offer no purchase
        // Clearing the log lets the next Sent check see only what going home sends.
        GameServer.Received.Clear();
        Game.Do("click gotoHomeBtn", "server Farm.onAllFarmInfo [0, [{\"ID\":1}], 1]", "wait 0.1");
        Assert.True(Game.Sent("Farm.reqAllFarmInfo [0]"));
        Assert.Contains("/buyBtn", Game.Screen);
        Assert.DoesNotContain("progressTxt", Game.Screen); // the friend's countdown left with its bar
    }
}
