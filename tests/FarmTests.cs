/*
 * Drives the farm screen with the player's commands after Farm has loaded a fixed own farm, then
 * checks what the screen shows and which requests reached the server. Every test starts from Farm,
 * and its assertions depend on Farm's plots, items and server time. On screen, land-N is plot ID
 * N+1, so land-0 is plot 1 and land-6 is plot 7, the first unbought one. Server replies are fed in
 * as typed server commands, and Game.Sent matches a sent request by its exact text.
 */
using System.Linq;
using Xunit;

public class FarmTests
{
    /// <summary>Logs in and sends the own farm: plots 1-4 yellow, 5-6 red, the rest unbought; plot 1 growing
    /// (ends in an hour), plot 2 shaking, plot 4 mature; seeds 1001 x2, 1003 x1 and fertiliser 2001 x3 held.</summary>
    static void Farm(string moreItems = "")
    {
        Game.Start();
        Game.Login();
        var lands = Enumerable.Range(1, 36).Select(id => "{\"ID\":" + id + ",\"LandType\":" + (id <= 4 ? 101 : id <= 6 ? 102 : 0) +
            (id == 1 ? ",\"ItemType\":1001,\"stage\":2,\"EndTime\":1700003630" : id == 2 ? ",\"ItemType\":1001,\"stage\":4" :
             id == 4 ? ",\"ItemType\":1001,\"stage\":3,\"EndTime\":1700000600" : "") + "}");
        // The server time 1700000000 arrives before the plots, so plot 1's EndTime 1700003630
        // leaves 3630 s. moreItems is spliced into the bag array after item 21, so it must begin
        // with a comma.
        Game.Do("server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":5000}, 1]",
            "server Land.onServerTime [1700000000]",
            "server Land.onAllLandInfo [0, [" + string.Join(",", lands) + "], 1]",
            "server bags.onBags [1, [{\"ItemUID\":11,\"ItemType\":1001,\"ItemNum\":2},{\"ItemUID\":13,\"ItemType\":1003,\"ItemNum\":1}," +
            "{\"ItemUID\":21,\"ItemType\":2001,\"ItemNum\":3}" + moreItems + "], 1]", "wait 0.3");
    }

    [Fact]
    public void LandGridShowsPlotTypesTreesAndTheEnlargeSign()
    {
        Farm();
        var screen = Game.Screen;
        // A tree sprite joins the seed type and the stage: plot 1 holds 1001 at stage 2. Plot 3
        // (land-2) holds no item, so it has no tree.
        Assert.Contains("land-0/mLandBg: sprite icon_field_yellow", screen);
        Assert.Contains("land-0/mTree: sprite tree_1001_2", screen);
        Assert.Contains("land-5/mLandBg: sprite icon_field_red", screen);
        Assert.DoesNotContain("land-2/mTree", screen);
        Assert.Contains("land-6/mEnlargeSign", screen);
        // A single-plot reply replaces plot 3 in place, and stage 1 gives tree_1001_1.
        Game.Do("server Land.onLandInfo [\"成功\", {\"ID\":3,\"LandType\":101,\"ItemType\":1001,\"stage\":1}]");
        Assert.Contains("land-2/mTree: sprite tree_1001_1", Game.Screen);
    }

    [Fact]
    public void PlantingSendsTheSeedAndNoStockOpensTheShop()
    {
        Farm();
        // Plot 3 is empty and yellow, and confirming plants the held seed 1001 there, sent as plot
        // ID and then seed type.
        Game.Do("click land-2/bgSpriteClick", "click sureBtn");
        Assert.True(Game.Sent("Land.reqPlant [3,1001]"));
        Assert.DoesNotContain("SawPanel", Game.Screen);
        Game.Do("click land-4/bgSpriteClick", "click sureBtn", "wait 1.2"); // the red plot's first seed, 1002, is not held
        Assert.Contains("E币种子不足，请及时购买", Game.Screen);
        Assert.Contains("ShopView(Clone)/closeBtn", Game.Screen);
        Assert.False(Game.Sent("Land.reqPlant [5,1002]"));
    }

    [Theory]
    [InlineData("land-2", "黄土地只可种植神秘种子")]
    [InlineData("land-4", "当前土地不可种植神秘种子")]
    public void SeedsNotAllowedOnTheLandAreGreyAndRefused(string land, string toast)
    {
        // Each row pairs a plot with its refusal toast: land-2 is yellow plot 3 and land-4 is red
        // plot 5.
        Farm();
        Game.Do("click " + land + "/bgSpriteClick", "click ItemPrefabs(Clone)/seletBtn"); // greyed seeds go last
        Assert.Contains(toast, Game.Screen);
    }

    [Fact]
    public void TreeStatusShowsTimeLeftAndFertiliserIsSent()
    {
        Farm();
        // Plot 1's 3630 s left show rounded as one hour.
        Game.Do("click land-0/bgSpriteClick");
        Assert.Contains("TreeStatePanel(Clone)/timeRemainText: \"1小时\"", Game.Screen);
        Assert.Contains("TreeStatePanel(Clone)/progressBar: slider 0.5", Game.Screen);
        // The fertiliser request carries plot 1, item type 2001 and count 1. The server's reply
        // leaves item 21 with 2 of its 3, and the effect shows -1.
        Game.Do("click useBtn", "server bags.onDelItem [{\"ItemUID\":21,\"ItemType\":2001,\"ItemNum\":2}]");
        Assert.True(Game.Sent("Land.reqfertilization [1,2001,1]"));
        Assert.Contains("landEffect(Clone)/text: \"-1\"", Game.Screen);
        // Plot 2 is at stage 4, so tapping it gives the shake toast and no status panel.
        Game.Do("click land-1/bgSpriteClick");
        Assert.Contains("赶紧去邀请好友帮忙摇树吧～", Game.Screen);
        Assert.DoesNotContain("TreeStatePanel", Game.Screen);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void MatureFertiliserNeedsTwo(int held, bool sent)
    {
        // Item 22 holds fertiliser 2002 in the given count. On mature plot 4 (land-3) one use
        // needs two, so with 1 held nothing is sent.
        Farm(moreItems: ",{\"ItemUID\":22,\"ItemType\":2002,\"ItemNum\":" + held + "}");
        Game.Do("click land-3/bgSpriteClick", "click useBtn", "wait 1.2");
        Assert.Equal(sent, Game.Sent("Land.reqfertilization [4,2002,2]"));
        Assert.Equal(!sent, Game.Screen.Contains("成熟化肥不足,请及时购买"));
    }

    [Fact]
    public void BuyingLandAsksThenSendsAndTooFewCoinsOpensTheShop()
    {
        Farm();
        Game.Do("click land-6/mEnlargeSign");
        Assert.Contains("EnlargePanel(Clone)/earningsTxt: \"收益10~20%,可使用10次\"", Game.Screen);
        // The panel and then the dialog must both be confirmed before reqBuyLand goes out with 0
        // and the plot type 102.
        Game.Do("click sureBtn", "click mButtonOK");
        Assert.True(Game.Sent("Land.reqBuyLand [0,102]"));
        // After the success replies, plot 7 is red and the sign moves on to land-7, which is plot
        // 8.
        Game.Do("server Land.onBuyLand [\"成功\"]", "server Land.onLandInfo [\"成功\", {\"ID\":7,\"LandType\":102}]");
        var screen = Game.Screen;
        Assert.Contains("土地扩建成功", screen);
        Assert.Contains("landEffect(Clone)/text: \"-1000\"", screen);
        Assert.Contains("land-6/mLandBg: sprite icon_field_red", screen);
        Assert.Contains("land-7/mEnlargeSign", screen);
        // With money at 50000 the next purchase is refused on the client, and Assert.Single proves
        // only the first reqBuyLand was sent.
        Game.Do("server Account.onMoney [50000]", "click land-7/mEnlargeSign", "click sureBtn", "wait 1.2");
        Assert.Contains("游戏币不足，请及时兑换", Game.Screen);
        Assert.Contains("ShopView(Clone)/closeBtn", Game.Screen);
        Assert.Single(GameServer.Received, c => c.ToString().StartsWith("Land.reqBuyLand"));
    }

    [Fact]
    public void HudShowsTheCurrencyReplies()
    {
        Farm();
        // The money, Eglod, Kglod and ATM replies show divided by 100: 450000 gives 4500, 1250
        // gives 12.5, 300 gives 3 and 5 gives 0.05. Diamonds and eggs show as sent.
        Game.Do("server Account.onMoney [450000]", "server Account.onDiamond [12]", "server Account.onEglod [1250]",
            "server Account.onKglod [300]", "server Account.onJiDang [700]", "server Account.onATM [5]");
        var screen = Game.Screen;
        foreach (var text in new[] { "coins: \"4500\"", "diamonds: \"12\"", "eCoins: \"12.5\"", "yuan: \"3\"", "eggs: \"700\"", "atms: \"0.05\"" })
            Assert.Contains("MainView(Clone)/" + text, screen);
    }

    [Fact]
    public void RoamingPetsWalkTheRoads()
    {
        CoreFramework.TMessage.RemoveAllListeners<CreateFarmKYTBMsg>(); // RoadManager never removes its listener: drop earlier tests' ones
        Farm();
        Game.Do("server bags.onBags [1, [{\"ItemUID\":31,\"ItemType\":4051,\"ItemNum\":1}], 1]", "wait 0.5");
        var pet = RoadManager.Instance.petRoot.GetChild(0);
        var seen = new System.Collections.Generic.HashSet<UnityEngine.Vector3>();
        // Twenty samples are taken half a second apart, and more than five distinct positions show
        // the pet moves.
        for (int i = 0; i < 20; i++) { seen.Add(pet.position); Game.Do("wait 0.5"); }
        Assert.True(seen.Count > 5, string.Join(" ", seen));
        Assert.All(seen, p => Assert.InRange(p.y, -1.6f, 1.6f));
    }

    [Fact]
    public void SwipePansTheCameraAlsoAfterAPinch()
    {
        Farm();
        var cam = UnityEngine.Camera.main;
        float size = cam.orthographicSize;
        Game.Do("touch pinch 100");
        Assert.True(cam.orthographicSize < size);
        var before = cam.transform.position;
        // A swipe of 50 to the right moves the camera to a lower x.
        Game.Do("touch swipe 50 0");
        Assert.True(cam.transform.position.x < before.x); // the pinch has ended: a swipe pans again
    }

    [Theory]
    [InlineData("guardianBtn", "BuyGuardian(Clone)/closeBtn")]
    [InlineData("activityBtn", "WishTreeView(Clone)/closeBtn")]
    [InlineData("iconBtn", "ModifyUserInfo(Clone)/confirmBtn")]
    [InlineData("settingBtn", "SettingsView(Clone)")]
    public void HudButtonsOpenTheirScreens(string button, string screen)
    {
        Farm();
        Game.Do("click " + button, "wait 0.3");
        Assert.Contains(screen, Game.Screen);
    }

    [Fact]
    public void BackgroundFollowsTheSkin()
    {
        Farm();
        // The world background must be the very sprite that ResMgr gives for haidao.
        Game.Do("server Account.onData [{\"name\":\"小农\",\"money\":5000,\"skin\":41}, 1]",
            "server bags.onBags [1, [{\"ItemUID\":41,\"ItemType\":7002,\"ItemNum\":1}], 1]");
        Assert.Same(ResMgr.Instance.GetBGSprite("haidao"), Player.Find<UnityEngine.SpriteRenderer>("worldbg(Clone)").sprite);
        Assert.Contains("RoomRde: sprite haidao_room", Game.Screen);
    }
}
