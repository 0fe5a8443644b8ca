/*
 * Exercises the shop, the warehouse, skin gifting, pet composing and vouchers. Login gives an
 * account with coins, diamonds and a bag holding seeds, two skins and a gift pack. Buy wraps a
 * successful onBuyItem reply, and OneVoucher reuses PensTests.Pens to reach the voucher tab. Each
 * test clicks through the views, plays the server's replies and checks the recorded requests and
 * the screen dump.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>Logs in (an account: no guest bind prompt) with coins and diamonds and the bag: seeds 1001 x3, the
    /// default skin 7001 and skin 7002 held, a gift pack in the props.</summary>
    static void Login(int coins = 5000, int diamonds = 100, string items = "{\"ItemUID\":11,\"ItemType\":1001,\"ItemNum\":3}")
    {
        Game.Start();
        Game.Login();
        Game.Do("server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":" + coins + "}, 1]",
            "server Account.onDiamond [" + diamonds + "]",
            "server bags.onBags [1, [" + items + ",{\"ItemUID\":21,\"ItemType\":7002,\"ItemNum\":1},{\"ItemUID\":22,\"ItemType\":7001,\"ItemNum\":1}," +
            "{\"ItemUID\":51,\"ItemType\":9101,\"ItemNum\":1}], 1]", "wait 0.1");
    }

    static string Buy(string reply) => "server bags.onBuyItem [\"成功\", " + reply + "]";

    [Fact]
    public void CoinPackIsRefusedWithoutDiamondsThenBoughtAfterTheConfirm()
    {
        Login(diamonds: 5);
        // With 5 diamonds, the pack that costs 10 is refused at the confirm, and no buy request is
        // sent.
        Game.Do("click shopBtn", "click buyBtn#1", "click mButtonOK");
        Assert.Contains("钻石不足", Game.Screen);
        Assert.DoesNotContain(GameServer.Received, c => c.ToString().StartsWith("bags.reqBuyItem"));
        Game.Do("server Account.onDiamond [100]", "click BackBtn", "click buyBtn#1");
        Assert.Contains("确定要花 <color=#FF4B14>10 </color> 钻石", Game.Screen);
        // The reply's coin total of 6000 is 1000 above the 5000 held, which is the amount the
        // message reports. The request names pack 9.
        Game.Do("click mButtonOK", Buy("{\"ItemUID\":0,\"ItemType\":1,\"ItemNum\":6000}"), "wait 0.1");
        Assert.True(Game.Sent("bags.reqBuyItem [9,1]"));
        Assert.Contains("兑换成功, 获得1000游戏币", Game.Screen);
    }

    [Fact]
    public void SkinTabShowsTheWindowedSkinsAndItsPreview()
    {
        Login(diamonds: 250); // enough for 7002's activity price (200), not its price (300)
        Game.Do("click shopBtn", "click toggle_skin");
        // No server time is sent in this test, and both skin windows show as open: the 圣诞 skin is
        // listed, and 7002 shows its activity price of 200.
        Assert.Contains("skinProductParent/ProductItem(Clone)/productText: \"圣诞\"", Game.Screen);
        Assert.Contains("skinProductParent/ProductItem(Clone)/ActivityPriceTxt: \"200\"", Game.Screen); // 7002 in its activity
        Game.Do("click skinBtn#2");
        // The second skin button previews the haidao background sprite from ResMgr.
        Assert.Same(MonoSingleton<ResMgr>.Instance.GetBGSprite("haidao"), Player.Find<UnityEngine.UI.Image>("SkinImag").sprite);
        Game.Do("click SkinBtn", "click buyBtn#2", "click mButtonOK", Buy("{\"ItemUID\":77,\"ItemType\":7002,\"ItemNum\":1}"), "wait 0.1");
        Assert.True(Game.Sent("bags.reqBuyItem [7002,1]"));
        Assert.Contains("购买成功, 请到仓库中使用", Game.Screen);
    }

    [Fact]
    public void SkinsOutsideTheirWindowAreHiddenOrAtTheirFullPrice()
    {
        Login(diamonds: 250);
        Game.Do("server Land.onServerTime [1700000000]", "click shopBtn", "click toggle_skin"); // 2023, before both windows
        Assert.DoesNotContain("\"圣诞\"", Game.Screen);
        // At server time 1700000000 the 圣诞 skin is hidden and 7002 falls back to 300. That is more
        // than the 250 held, so buying is refused.
        Assert.Contains("skinProductParent/ProductItem(Clone)/priceText: \"300\"", Game.Screen);
        Game.Do("click buyBtn", "click mButtonOK");
        Assert.Contains("钻石不足", Game.Screen);
    }

    [Fact]
    public void BuyDialogClampsTheCountToWhatTheMoneyBuys()
    {
        Login();
        // addBuyNumber jumps straight to the affordable maximum and cutBackBuyNumber drops to 1. A
        // typed count above the maximum is clamped to it.
        Game.Do("click shopBtn", "click toggle_seeds", "click buyBtn#1", "click addBuyNumber");
        Assert.Contains("buySeedTotalNum: input \"500\"", Game.Screen); // 5000 coins at 10
        Game.Do("click cutBackBuyNumber");
        Assert.Contains("buySeedTotalNum: input \"1\"", Game.Screen);
        Game.Do("type buySeedTotalNum 9999");
        Assert.Contains("buySeedTotalNum: input \"500\"", Game.Screen);
        Game.Do("type buySeedTotalNum 3");
        // Three seeds at 10 coins each make a total cost of 30.
        Assert.Contains("buyNeedTotalCost: \"30\"", Game.Screen);
        Game.Do("click buySeedConfirmBtn", Buy("{\"ItemUID\":11,\"ItemType\":1001,\"ItemNum\":6}"), "wait 0.1");
        Assert.True(Game.Sent("bags.reqBuyItem [1001,3]"));
        Assert.Contains("购买成功, 获得3个神秘种子", Game.Screen);
    }

    [Fact]
    public void SeedWithoutEnoughCoinsOpensNoDialog()
    {
        // 5 coins cannot pay for one seed at 10, so the shop refuses before any detail dialog
        // opens.
        Login(coins: 5);
        Game.Do("click shopBtn", "click toggle_seeds", "click buyBtn#1");
        Assert.Contains("游戏币不足，请及时兑换", Game.Screen);
        Assert.DoesNotContain("ShopDetailView(Clone)/buySeedConfirmBtn", Game.Screen);
    }

    [Fact]
    public void PropsTabSellsThePhoenixChainWithItsOwnDescription()
    {
        Login();
        // Opening a seed's detail before a prop's checks that the dialog replaces the seed's
        // description instead of keeping it.
        Game.Do("click shopBtn", "click toggle_seeds", "click buyBtn#1", "click ShopDetailView(Clone)/closeBtn", "click toggle_props", "click buyBtn#1");
        Assert.Contains("productInfoText3: \"抓捕宠物时提高成功率\"", Game.Screen);
        Assert.DoesNotContain("100~300游戏币", Game.Screen);
        Game.Do("click buySeedConfirmBtn", Buy("{\"ItemUID\":61,\"ItemType\":6001,\"ItemNum\":1}"), "wait 0.1");
        Assert.True(Game.Sent("bags.reqBuyItem [6001,1]"));
        Assert.Contains("购买成功, 获得1条凤凰链", Game.Screen);
    }

    [Fact]
    public void WarehouseSetsASkinKeepsItAndLinksAnEmptyTabToTheShop()
    {
        Login(items: "{\"ItemUID\":41,\"ItemType\":3001,\"ItemNum\":20}");
        // onReadTtem [1] flags unread props with a red dot. Opening the props tab reports them as
        // read with reqReadTtem.
        Game.Do("server bags.onReadTtem [1]", "click warehouseBtn");
        Assert.Contains("Dian_Props: sprite redDot", Game.Screen);
        Game.Do("click toggle_Props");
        Assert.True(Game.Sent("bags.reqReadTtem [\"道具\"]"));
        Assert.Contains("propItemParent/ProductNumItem(Clone)/txtProductName: \"十二生肖大礼包\"", Game.Screen);
        Game.Do("click toggle_Skin");
        Assert.Contains("skinItemParent/ProductSkinItem(Clone)/txtProductNum: \"当前使用皮肤\"", Game.Screen);
        // Using skin UID 21 (type 7002) closes the warehouse and swaps the world background to
        // haidao. Reopening the warehouse lists that skin as current.
        Game.Do("click btn_skin", "server bags.onUseItem [\"成功\", 21]", "wait 0.1");
        Assert.True(Game.Sent("bags.reqUseItem [21,1]"));
        Assert.Contains("场景使用成功", Game.Screen);
        Assert.DoesNotContain("Warehouse(Clone)/closeBtn0", Game.Screen);
        Assert.Same(MonoSingleton<ResMgr>.Instance.GetBGSprite("haidao"), Object.FindObjectOfType<WorldBgView>().spriteRenderer.sprite);
        Game.Do("click warehouseBtn", "click toggle_Skin");
        Assert.Matches("txtProductName: \"海岛\"\\s+\\S+txtProductNum: \"当前使用皮肤\"", Game.Screen);
        // An empty tab offers gotoShopBtn, which opens the shop on its seeds tab.
        Game.Do("click toggle_Agriculturalsupplies", "click gotoShopBtn");
        Assert.Contains("ShopView(Clone)/toggle_seeds: [x]", Game.Screen);
    }

    [Fact]
    public void RefusedSkinKeepsTheCurrentOne()
    {
        Login();
        Game.Do("click warehouseBtn", "click toggle_Skin", "click btn_skin", "server bags.onUseItem [\"皮肤已过期\", 21]", "wait 0.1",
            "click closeBtn0", "click warehouseBtn", "click toggle_Skin");
        Assert.Contains("皮肤已过期", Game.Screen);
        // After a refused use, 7001's 农场 skin stays marked as current.
        Assert.Matches("txtProductName: \"农场\"\\s+\\S+txtProductNum: \"当前使用皮肤\"", Game.Screen);
    }

    [Fact]
    public void SkinGivenToAFriendLeavesTheList()
    {
        Login();
        Game.Do("click friendBtn", "server Friends.onFriendList [[{\"uid\":\"f1\",\"online\":1,\"DBID\":9,\"Name\":\"阿花\",\"Icon\":2,\"gender\":2}], 1]",
            "wait 0.2", "click FriendItem(Clone)", "click giveSkinBtn");
        Assert.Contains("GiveSkinItem(Clone)/Name: \"海岛\"", Game.Screen); // the default skin 7001 is not offered
        Assert.DoesNotContain("Name: \"农场\"", Game.Screen);
        Game.Do("click GiveBtn");
        Assert.Contains("给好友<color=#458d5d>阿花</color>", Game.Screen);
        Game.Do("click mButtonOK", "server bags.onGivingItem [\"成功\", 7002]", "server bags.onDelItem [{\"ItemUID\":21,\"ItemType\":7002,\"ItemNum\":0}]", "wait 0.2");
        // The request carries the friend's DBID 9, item UID 21 and count 1. The onDelItem with
        // count 0 takes the skin off the list.
        Assert.True(Game.Sent("bags.reqGivingItem [9,21,1]"));
        Assert.Contains("皮肤赠送成功", Game.Screen);
        Assert.DoesNotContain("GiveSkinItem(Clone)", Game.Screen);
    }

    [Fact]
    public void ComposeNeedsTheFullSetAndAFailedReplyUnlocksIt()
    {
        // The bag holds 4051 x2, 4052 and 4053 but no 4054, so the set is incomplete and composing
        // is locked.
        Login(items: "{\"ItemUID\":81,\"ItemType\":4051,\"ItemNum\":2},{\"ItemUID\":82,\"ItemType\":4052,\"ItemNum\":1},{\"ItemUID\":83,\"ItemType\":4053,\"ItemNum\":1}");
        Game.Do("click ComposeBtn", "click notCanComposeBtnShow");
        Assert.Contains("kaiItem/petNumberText: \"2\"", Game.Screen);
        Assert.Contains("尚未集齐一套宝宝", Game.Screen);
        Game.Do("server bags.onItemInfo [{\"ItemUID\":84,\"ItemType\":4054,\"ItemNum\":1}]", "click closeBtn", "click ComposeBtn");
        Assert.Contains("baoItem/petNumberText: \"1\"", Game.Screen);
        // After the confirm and a 4 s wait, a failed onPetCompound unlocks the button, so a second
        // compose can start.
        Game.Do("click composeBtn", "click mButtonOK", "wait 4", "server Pet.onPetCompound [\"失败\", 0]", "click composeBtn");
        Assert.True(Game.Sent("Pet.reqPetCompound []"));
        Assert.DoesNotContain("正在合成", Game.Screen);
        // Success arrives after 4052 has dropped to 0, so the success panel shows and the set is
        // incomplete again.
        Game.Do("click mButtonOK", "wait 4", "server bags.onItemInfo [{\"ItemUID\":82,\"ItemType\":4052,\"ItemNum\":0}]", "server Pet.onPetCompound [\"成功\", 1]");
        Assert.Contains("composeSuccess/sucessComposeConfirmBtn", Game.Screen);
        Assert.Contains("yuanItem/petNumberText: \"0\"", Game.Screen);
        Assert.Contains("notCanComposeBtnShow", Game.Screen);
    }

    /// <summary>The pens with a bag holding one voucher, its tab open in the feed-pet warehouse: its only row is selected at first.</summary>
    static void OneVoucher(string voucher)
    {
        PensTests.Pens(items: voucher);
        Game.Do("click warehouseToggle", "click certificateTab");
    }

    [Fact]
    public void VoucherIsUsedForItsECoinsRefusedOrGivenToAFeedPetFriend()
    {
        OneVoucher("{\"ItemUID\":42,\"ItemType\":9001,\"ItemNum\":1,\"Property1\":500}");
        Game.Do("click CertificateItem(Clone)", "click UseBtn");
        // Property1 500 shows as 5 e-coins, one per 100. The later voucher's 1000 shows as 10.
        Assert.Contains("（5个e币）", Game.Screen);
        Game.Do("click mButtonOK", "server bags.onItemInfo [{\"ItemUID\":42,\"ItemType\":9001,\"ItemNum\":1,\"State\":1,\"Property1\":500}]",
            "server bags.onUseItem [\"成功\", 42]", "wait 0.1");
        Assert.True(Game.Sent("bags.reqUseItem [42,1]"));
        Assert.Contains("AwardView(Clone)/ItemParent/AwardItem(Clone)/numTxt: \"x5\"", Game.Screen);
        OneVoucher("{\"ItemUID\":41,\"ItemType\":9001,\"ItemNum\":1,\"Property1\":1000}");
        Game.Do("click CertificateItem(Clone)", "click UseBtn", "click mButtonOK", "server bags.onUseItem [\"兑换券已过期\", 41]", "wait 0.1");
        // An expired-voucher refusal shows its text and opens no award view.
        Assert.Contains("mTitle: \"兑换券已过期\"", Game.Screen);
        Assert.DoesNotContain("AwardView(Clone)", Game.Screen);
        // Giving opens the farm friend list. Picking DBID 2002 sends reqGivingItem with that DBID,
        // voucher UID 41 and count 1, and the onDelItem with count 0 removes the exchange line.
        Game.Do("click CertificateItem(Clone)", "click GiveFriendBtn", "server Friends.onOpenFriendList [\"成功\"]",
            "server Friends.onFriendList [[{\"uid\":\"u2\",\"online\":1,\"DBID\":2002,\"Name\":\"阿花\",\"Icon\":2,\"gender\":2}], 1]",
            "wait 0.3", "click FeetFriendItem(Clone)", "click mButtonOK",
            "server bags.onDelItem [{\"ItemUID\":41,\"ItemType\":9001,\"ItemNum\":0,\"Property1\":1000}]", "server bags.onGivingItem [\"成功\", 9001]", "wait 0.1");
        Assert.True(Game.Sent("Friends.reqOpenFriendList [\"farm\"]"));
        Assert.True(Game.Sent("bags.reqGivingItem [2002,41,1]"));
        Assert.Contains("mTitle: \"赠送成功\"", Game.Screen);
        Assert.DoesNotContain("可兑换：10个", Game.Screen);
    }
}
