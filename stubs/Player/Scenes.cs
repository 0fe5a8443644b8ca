// Stand-in for the project's two Unity scenes: builds their root objects, in wake order, as the scenes hold them.
// Scene objects are placeholders (DESIGN.md), so their serialized references are filled with blank children.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string Entry = "entry";
    public const string Game = "main";

    public static void Register()
    {
        LuaFramework.ResourceManager.PrefabSetup["LoginView"] = asset => asset.AddComponent<LoginController>();
        // the register screen's two pages: each page's widgets inside its root
        LuaFramework.ResourceManager.PrefabSetup["RegisterView"] = asset =>
        {
            foreach (var name in new[] { "accInput", "pwdInput", "pwdConfirmInput", "smsVerifyCodeInput", "SendBtn", "SendTxt", "NextBtn", "firstBackBtn", "protocolTgl" })
                asset.transform.Find(name).SetParent(asset.transform.Find("FirstRoot"));
            foreach (var name in new[] { "PayPassIpt", "PayConfirmPasswordIpt", "NextBackBtn", "RegisiterBtn" })
                asset.transform.Find(name).SetParent(asset.transform.Find("NextRoot"));
        };
        // the HUD's currency texts in the MainView prefab, each with its flash: an image, off until that currency
        // changes, playing its frames
        LuaFramework.ResourceManager.PrefabSetup["MainView"] = asset =>
        {
            foreach (var name in new[] { "coins", "eCoins", "eggs", "atms", "diamonds", "yuan" })
            {
                asset.transform.Find(name).gameObject.AddComponent<EconomicText>().propertyName = name;
                var flash = asset.transform.Find(name + "/flash").gameObject;
                flash.AddComponent<UnityEngine.UI.Image>().enabled = false;
                var frames = flash.AddComponent<SpriteAnimation>();
                frames.isSingleType = true;
                frames.sprites = Array.ConvertAll(new[] { 1, 2, 3 }, i => new Sprite { name = "flash" + i });
                flash.AddComponent<EcononmicImg>().propertyName = name;
                flash.m_Placeholder = false; // a UI image: its frames go to the image, not to an added sprite renderer
            }
            var hud = asset.GetComponent<MainView>(); // the red dots' art
            foreach (var dot in new[] { hud.NoticeImag, hud.WishImag }) dot.sprite = new Sprite { name = "redDot" };
            hud.MsgNumText.transform.SetParent(hud.MsgImage.transform); // the unread count sits in its red dot
            // the friend farm's buttons and coins sit under its root, shown on a friend's farm only
            foreach (var b in new Component[] { hud.goHomeBtn, hud.stoleAllBtn, hud.friendCoins }) b.transform.SetParent(hud.friendFarmRoot.transform);
        };
        // the notice panel: the list under noticeRoot; the detail's texts and its buttons under detailsRoot and
        // BtnRoot, both hidden at first; the list item prefab with its three type labels
        LuaFramework.ResourceManager.PrefabSetup["NoticeView"] = asset =>
        {
            var view = asset.GetComponent<NoticeView>();
            view.NoticeUIParent.SetParent(view.noticeRoot.transform);
            view.txt_title.transform.SetParent(view.detailsRoot.transform);
            view.txt_content.transform.SetParent(view.detailsRoot.transform);
            foreach (var b in new[] { view.btn_Left, view.btn_Right, view.btn_Back }) b.transform.SetParent(view.BtnRoot.transform);
            view.detailsRoot.SetActive(false);
            view.BtnRoot.SetActive(false);
            view.ItemParfab = ItemAsset(view.ItemParfab, "NoticeItem", typeof(NoticeController));
            var item = view.ItemParfab.GetComponent<NoticeItem>();
            item.txt_Types = Array.ConvertAll(new[] { "type1", "type2", "type3" }, name =>
            {
                var label = item.transform.Find(name).gameObject.AddComponent<UnityEngine.UI.Text>();
                label.text = name;
                return label;
            });
        };
        // the friend panel: its three tab toggles in one group, and each page's scroll list with its item prefab (an
        // asset, not a child)
        LuaFramework.ResourceManager.PrefabSetup["FriendView"] = asset =>
        {
            var view = asset.GetComponent<FriendView>();
            var tabs = asset.transform.Find("tabs").gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            view.toggles = Array.ConvertAll(new[] { "listTab", "requestsTab", "discoverTab" }, name =>
            {
                var toggle = asset.transform.Find(name).gameObject.AddComponent<UnityEngine.UI.Toggle>();
                toggle.group = tabs;
                return toggle;
            });
            foreach (var (page, name, item) in new (PageScrollMgr, string, Type)[] { (view.friendListView, "FriendItem", typeof(FriendItemController)),
                (view.friendMessageView, "FriendMessageItem", typeof(FriendMessageController)),
                (view.friendDiscoverView, "FriendPromoteItem", typeof(FriendPromoteController)) })
            {
                page.prefab = ItemAsset(page.prefab, name, item);
                Pages(page.pageScrollView, CONST.FRIENDLIST_PAGEITEMS_THRESHOLD);
            }
            // the rows' toggle group lets the list switch them all off; the empty list's sign and a row's marks are images
            view.friendListView.itemRoot.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>().allowSwitchOff = true;
            var row = view.friendListView.prefab.GetComponent<FriendItemView>();
            foreach (var (mark, sprite) in new[] { (view.friendListView.withoutFriends, "withoutFriends"), (row.canStoleObj, "canStole"), (row.invitedSign, "invited") })
                mark.AddComponent<UnityEngine.UI.Image>().sprite = new Sprite { name = sprite };
        };
        // the message centre: its three tab toggles in one group; its item prefabs and their rows are prefabs of their own
        LuaFramework.ResourceManager.PrefabSetup["MessageView"] = asset =>
        {
            var view = asset.GetComponent<MessageView>();
            var tabs = asset.transform.Find("tabs").gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            foreach (var toggle in new[] { view.commonTgl, view.consumeTgl, view.giftTgl }) toggle.group = tabs;
            GameObject Prefab(string name, params Type[] types)
            {
                var p = GameObject.CreatePlaceholder(name);
                foreach (var t in types) p.GetComponent(t);
                p.m_Placeholder = false;
                return p;
            }
            foreach (var old in new[] { view.commonMsgItemPref, view.activeMsgItemPref, view.awardBoxItemPref }) UnityEngine.Object.DestroyImmediate(old);
            view.commonMsgItemPref = Prefab("CommonMsgItem", typeof(CommonMsgItem), typeof(CommonMsgItemController));
            view.commonMsgItemPref.GetComponent<CommonMsgItem>().commonMsgRowPref = Prefab("CommonMsgRow", typeof(CommonMsgRow));
            view.activeMsgItemPref = Prefab("ActiveMsgItem", typeof(ActiveMsgItem), typeof(ActiveMsgItemController));
            var active = view.activeMsgItemPref.GetComponent<ActiveMsgItem>();
            active.commonMsgRowPref = view.commonMsgItemPref.GetComponent<CommonMsgItem>().commonMsgRowPref;
            active.activeMsgRowPref = Prefab("ActiveMsgRow", typeof(ActiveMsgRow));
            var row = active.activeMsgRowPref.GetComponent<ActiveMsgRow>(); // the invite's buttons sit in its activeRoot
            foreach (var c in new Component[] { row.acceptBtn, row.refuseBtn, row.countdownText }) c.transform.SetParent(row.activeRoot.transform);
            // the item looks among its children for its rows: it has none until it shows a message
            for (int i = active.transform.childCount - 1; i >= 0; i--) UnityEngine.Object.DestroyImmediate(active.transform.GetChild(i).gameObject);
            view.awardBoxItemPref = Prefab("AwardBoxItem", typeof(AwardBoxItem), typeof(AwardBoxController));
            var box = view.awardBoxItemPref.GetComponent<AwardBoxItem>(); // the second reward sits in a frame of its own
            box.gameObject.m_Placeholder = true; // the frame is a blank child
            foreach (var c in new Component[] { box.img_icon2, box.img_skin2, box.txt_num2 }) c.transform.SetParent(box.transform.Find("item2"));
            box.gameObject.m_Placeholder = false;
        };
        // the profile view: the gender toggles in one group; the head icon row is a prefab of its own
        LuaFramework.ResourceManager.PrefabSetup["ModifyUserInfo"] = asset =>
        {
            var view = asset.GetComponent<ModifyUserInfoView>();
            var genders = asset.transform.Find("genders").gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            view.maleToggle.group = view.femaleToggle.group = genders;
            view.iconItemPref = ItemAsset(view.iconItemPref, "UserIconItem", typeof(UserIconItem));
            view.iconItemPref.m_Placeholder = false;
        };
        // the spinner's art: its animation's first frame
        LuaFramework.ResourceManager.PrefabSetup["SpinView"] = asset =>
            asset.GetComponent<SpinView>().spriteAnimation.GetComponent<UnityEngine.UI.Image>().sprite = new Sprite { name = "loading" };
        // the settings view: its about and bind panels start hidden (their Show activates them)
        LuaFramework.ResourceManager.PrefabSetup["SettingsView"] = asset =>
        {
            var view = asset.GetComponent<SettingsView>();
            view.aboutView.gameObject.SetActive(false);
            view.bindView.gameObject.SetActive(false);
        };
        // the wish tree: its twelve prize tiles; the paid wishes' count sits in a box of its own
        LuaFramework.ResourceManager.PrefabSetup["WishTreeView"] = asset =>
        {
            var view = asset.GetComponent<WishTreeView>();
            view.wishTreeControls = Enumerable.Range(0, 12)
                .Select(i => asset.transform.Find("prize" + i).gameObject.AddComponent<WishTreeController>()).ToList();
            view.AwardNum.transform.SetParent(asset.transform.Find("AwardNumBox"));
            foreach (var prize in view.wishTreeControls) prize.GetComponent<WishTreeItem>().lightImg.sprite = new Sprite { name = "light" };
        };
        // the reward popup: its item prefab is an asset; a voucher's amount sits in the voucher's box
        LuaFramework.ResourceManager.PrefabSetup["AwardView"] = asset =>
        {
            var view = asset.GetComponent<AwardView>();
            view.ObjItem = ItemAsset(view.ObjItem, "AwardItem", typeof(AwardItemController));
            var item = view.ObjItem.GetComponent<AwardItem>();
            item.Dhj_NumTxt.transform.SetParent(item.Dhj_obj.transform);
        };
        // the activities panel: two tab toggles in one group, each with its page (公众号, share) and its "new" dot;
        // the share page's claim buttons each hold a label
        LuaFramework.ResourceManager.PrefabSetup["ActivityView"] = asset =>
        {
            var view = asset.GetComponent<ActivityView>();
            var tabs = asset.transform.Find("tabs").gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            view.tgl_Activiy = new[] { (view.GzhTgl, typeof(GzhView), "GzhRoot"), (view.ShareTgl, typeof(ShareView), "ShareRoot") }.Select((tab, i) =>
            {
                tab.Item1.group = tabs;
                tab.Item1.targetGraphic = tab.Item1.GetComponent<UnityEngine.UI.Image>();
                var root = asset.transform.Find(tab.Item3).gameObject;
                root.AddComponent(tab.Item2);
                root.m_Placeholder = false; // the page carries only its own view beside the controller
                root.AddComponent<ActivityItemController>();
                root.m_Placeholder = true;
                root.SetActive(false);
                return new Tgl_activiy { Id = i, toggle = tab.Item1, UIRoot = root, NewImage = asset.transform.Find(tab.Item3 + "New").gameObject.AddComponent<UnityEngine.UI.Image>() };
            }).ToArray();
            var share = view.tgl_Activiy[1].UIRoot.GetComponent<ShareView>();
            foreach (var b in new[] { share.GetBtn1, share.GetBtn2, share.GetBtn3 }) b.transform.Find("Text");
            foreach (var c in new Component[] { share.weichatBtn, share.weiMomentBtn, share.MaskBtn }) c.transform.SetParent(share.ShareMske.transform);
            share.ShareMske.SetActive(false);
        };
        // the tree state panel starts hidden: its content and withered content are shown by a land click
        LuaFramework.ResourceManager.PrefabSetup["TreeStatePanel"] = asset =>
        {
            var panel = asset.GetComponent<TreeStatePanel>();
            panel.content.SetActive(false);
            panel.witherContent.SetActive(false);
        };
        // the leaderboard: the category tabs and the week/total/award tabs in two groups; a page per category holding
        // its three lists (week and total: a scroll list of rank rows; award: the award table) and its "my rank"
        // panel, which opens the shared record popup (hidden at first)
        LuaFramework.ResourceManager.PrefabSetup["RankView"] = asset =>
        {
            var view = asset.GetComponent<RankView>();
            var kinds = new[] { view.tog_dim, view.tog_pet, view.tog_coin, view.tog_Ecoin };
            var types = new[] { view.tog_week, view.tog_total, view.tog_award };
            var awards = new[] { view.dimAwardParent, view.petAwardParent, view.coinAwardParent, view.EcoinAwardParent };
            UnityEngine.UI.Text Label(UnityEngine.UI.Toggle t, string text) { var l = t.transform.Find("Label").GetComponent<UnityEngine.UI.Text>(); l.text = text; return l; }
            void Group(UnityEngine.UI.Toggle[] toggles, string name)
            {
                var group = asset.transform.Find(name).gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
                foreach (var t in toggles) { t.group = group; t.targetGraphic = t.GetComponent<UnityEngine.UI.Image>(); }
                toggles[0].isOn = true;
            }
            Group(kinds, "kindTabs");
            Group(types, "typeTabs");
            view.RankPrefab.AddComponent<RankManItem>();
            view.RankPrefab.SetActive(false);
            view.btnSkin.gameObject.SetActive(false); // the skin preview, opened by an award item
            view.toggleStuffs = new ToggleStuff[4];
            view.myRankViews = new MyRankView[4];
            view.toggleRank = new ToggleRank[3];
            for (int j = 0; j < 3; j++)
                view.toggleRank[j] = new ToggleRank { title = Label(types[j], new[] { "周榜", "总榜", "奖励" }[j]), icon = types[j].transform.Find("icon").GetComponent<UnityEngine.UI.Image>(), UIRoot = new GameObject[4] };
            for (int i = 0; i < 4; i++)
            {
                var page = asset.transform.Find(new[] { "dim", "pet", "coin", "ecoin" }[i] + "Page");
                view.toggleStuffs[i] = new ToggleStuff { title = Label(kinds[i], new[] { "灵钻", "灵兽", "金币", "E币" }[i]), UIRoot = page.gameObject };
                for (int j = 0; j < 3; j++)
                {
                    var root = page.Find(new[] { "week", "total", "award" }[j]);
                    view.toggleRank[j].UIRoot[i] = root.gameObject;
                    var scroll = root.Find("scroll").gameObject;
                    scroll.AddComponent<UnityEngine.UI.ScrollRect>();
                    if (j == 2) { awards[i].SetParent(scroll.transform, false); continue; }
                    var list = scroll.AddComponent<UnityEngine.UI.LoopScrollRect>();
                    list.content = scroll.transform.Find("content").GetComponent<RectTransform>();
                    list.prefabSource = new UnityEngine.UI.LoopScrollPrefabSource { prefabName = "RankManItem", prefab = view.RankPrefab };
                    var init = scroll.AddComponent<RENNOTIA.InitOnStart>();
                    init.rankDefaultTab = (RankDefaultTab)Enum.Parse(typeof(RankDefaultTab), new[] { "dim", "pet", "coin", "ecoin" }[i]);
                    init.rankTypeTab = (RankTypeTab)j;
                }
                var mine = view.myRankViews[i] = page.Find("mine").gameObject.AddComponent<MyRankView>();
                UnityEngine.Object.DestroyImmediate(mine.rankRecordView.gameObject);
                mine.rankRecordView = view.RankRecordView;
            }
            view.txt_WeekTime.transform.SetParent(asset.transform.Find("weekCountdown"), false); // shown in the last 2 hours
            var record = view.RankRecordView;
            record.manItem = Array.ConvertAll(new[] { record.now, record.next, record.nice }, empty =>
            {
                empty.text = "暂无记录";
                var item = record.transform.Find(empty.name + "Item");
                return new ManItem { Item = item.gameObject, logo = item.Find("logo").GetComponent<UnityEngine.UI.Image>(), gared = item.Find("gared").GetComponent<UnityEngine.UI.Image>(),
                    icon = item.Find("icon").GetComponent<UnityEngine.UI.Image>(), rank = item.Find("rank").GetComponent<UnityEngine.UI.Text>(), num = item.Find("num").GetComponent<UnityEngine.UI.Text>() };
            });
            record.gameObject.SetActive(false);
        };
        // the shop: its five tab toggles in one group, each tab's stuff (icon, title, page root); the product card is
        // an asset with its six stars; the skin preview starts hidden
        LuaFramework.ResourceManager.PrefabSetup["ShopView"] = asset =>
        {
            var view = asset.GetComponent<ShopView>();
            var tabs = asset.transform.Find("tabs").gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            var toggles = new[] { view.toggle_coins, view.toggle_seeds, view.toggle_fer, view.toggle_props, view.toggle_skin };
            var parents = new[] { view.coinProductParent, view.seedProductParent, view.ferProductParent, view.propsProductParent, view.skinProductParent };
            view.toggleStuffs = new ToggleStuff[5];
            for (int i = 0; i < 5; i++)
            {
                toggles[i].group = tabs;
                var page = asset.transform.Find(new[] { "coins", "seeds", "fer", "props", "skin" }[i] + "Page");
                parents[i].SetParent(page);
                view.toggleStuffs[i] = new ToggleStuff { icon = toggles[i].transform.Find("icon").GetComponent<UnityEngine.UI.Image>(), title = toggles[i].transform.Find("Label").GetComponent<UnityEngine.UI.Text>(), UIRoot = page.gameObject };
            }
            view.productItemPrefab = ItemAsset(view.productItemPrefab.gameObject, "ProductItem", typeof(ProductController)).transform;
            var card = view.productItemPrefab.GetComponent<ProductView>();
            card.stars = Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6 }, i => card.transform.Find("star" + i));
            view.SkinBtn.gameObject.SetActive(false);
        };
        // the warehouse: its four tabs in one group, each tab's stuff (farm, props, skin, fruit: the code's order) with
        // its list in a scroll; the row prefabs are assets; the skin list pages; the fruit exchange and empty page hidden
        LuaFramework.ResourceManager.PrefabSetup["Warehouse"] = asset =>
        {
            var view = asset.GetComponent<WarehouseView>();
            var tabs = asset.transform.Find("tabs").gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            var toggles = new[] { view.toggle_Agriculturalsupplies, view.toggle_Props, view.toggle_Skin, view.toggle_fruit };
            var parents = new[] { view.farmItemParent, view.propItemParent, view.skinItemParent, view.fruitItemParent };
            view.toggleStuffs = new ToggleStuff[4];
            for (int i = 0; i < 4; i++)
            {
                toggles[i].group = tabs;
                var page = asset.transform.Find(new[] { "farm", "props", "skin", "fruit" }[i] + "Page");
                parents[i].SetParent(page.Find("scroll"));
                view.toggleStuffs[i] = new ToggleStuff { icon = toggles[i].transform.Find("icon").GetComponent<UnityEngine.UI.Image>(), title = toggles[i].transform.Find("Label").GetComponent<UnityEngine.UI.Text>(), UIRoot = page.gameObject };
            }
            view.toggle_Agriculturalsupplies.isOn = true;
            view.productNumItem = ItemAsset(view.productNumItem.gameObject, "ProductNumItem", typeof(ProductNumController)).transform;
            view.productSkinItem = ItemAsset(view.productSkinItem.gameObject, "ProductSkinItem", typeof(SkinItemController)).transform;
            Pages(view.pageScrollView, CONST.WAREHOUSELIST_NUM);
            view.Dian_Props.sprite = new Sprite { name = "redDot" };
            foreach (var hidden in new Component[] { view.fruitView, view.emptyRoot.transform, view.gotoShopBtn, view.leftBtn, view.rightBtn }) hidden.gameObject.SetActive(false);
        };
        // the diamond recharge list: its item prefab is an asset with its six stars
        LuaFramework.ResourceManager.PrefabSetup["BuyEggView"] = asset =>
        {
            var view = asset.GetComponent<BuyEggView>();
            view.BuyEggItem = ItemAsset(view.BuyEggItem, "BuyEggItem", typeof(BuyEggController));
            var item = view.BuyEggItem.GetComponent<EggItem>();
            item.stars = Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6 }, i => item.transform.Find("star" + i));
        };
        // the compose view: its four piece slots (开, 元, 通, 宝) each with its count, icon and mask; the success panel (its
        // confirm button inside), the animation and the "incomplete" overlay start hidden
        LuaFramework.ResourceManager.PrefabSetup["ComposeView"] = asset =>
        {
            var view = asset.GetComponent<ComposePetView>();
            view.petItem = Array.ConvertAll(new[] { "kai", "yuan", "tong", "bao" }, name =>
            {
                var slot = asset.transform.Find(name + "Item");
                var item = slot.gameObject.AddComponent<ComposePetItem>();
                item.icon = slot.Find("icon").GetComponent<UnityEngine.UI.Image>();
                item.icon.sprite = new Sprite { name = "pet_" + name };
                item.mask = slot.Find("mask").GetComponent<UnityEngine.UI.Image>();
                return item;
            });
            view.sucessComposeConfirmBtn.transform.SetParent(view.composeSuccess.transform);
            foreach (var hidden in new[] { view.composeSuccess, view.spriteAnimation.gameObject, view.notCanComposeBtnShow }) hidden.SetActive(false);
        };
        // the give-skin panel: its row prefab is an asset; the list pages (in a scroll's viewport); the preview and the page buttons start hidden
        LuaFramework.ResourceManager.PrefabSetup["GiveFriendSkinView"] = asset =>
        {
            var view = asset.GetComponent<GiveFriendSkinView>();
            view.SkinItemPafabe = ItemAsset(view.SkinItemPafabe, "GiveSkinItem", typeof(GiveSkinController));
            Pages(view.pageScrollView, 5);
            view.SkinParent.SetParent(view.pageScrollView.transform.Find("Viewport")); // its rows look three parents up for the pages
            foreach (var hidden in new Component[] { view.skinObj, view.leftBtn, view.rightBtn }) hidden.gameObject.SetActive(false);
        };
        // the feed pens: the pen prefab is an asset; the pens page three at a time
        LuaFramework.ResourceManager.PrefabSetup["FeedPetView"] = asset =>
        {
            var view = asset.GetComponent<FeedPetView>();
            view.ItemPrefabs = ItemAsset(view.ItemPrefabs, "FeedPlace", typeof(FeedPlaceItemController));
            var pen = view.ItemPrefabs.GetComponent<FeedPlaceView>(); // a pen's bubbles hold their icon and chatter, its bar its time left
            pen.siliao.transform.SetParent(pen.thingBubbleObj.transform);
            pen.hungryTxt.transform.SetParent(pen.hungryObj.transform);
            pen.progressTxt.transform.SetParent(pen.progressBar.transform);
            Pages(view.pageScrollView, 3);
        };
        // the feed warehouse: its three tabs (fodder, props, vouchers) in one group, each with its page and list; the
        // row prefabs are assets; the empty sign holds its text and the shop link
        LuaFramework.ResourceManager.PrefabSetup["FeedPetWarehouseView"] = asset =>
        {
            var view = asset.GetComponent<FeedPet_WarehouseView>();
            var tabs = asset.transform.Find("tabs").gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            var names = new[] { "fodder", "prop", "certificate" };
            view.toggles = Array.ConvertAll(names, name =>
            {
                var toggle = asset.transform.Find(name + "Tab").gameObject.AddComponent<UnityEngine.UI.Toggle>();
                toggle.group = tabs;
                return toggle;
            });
            view.UIRoot = Array.ConvertAll(names, name => asset.transform.Find(name + "Page").gameObject);
            view.fodderItemRoot.SetParent(view.UIRoot[0].transform);
            view.certificateItemRoot.SetParent(view.UIRoot[2].transform);
            view.fodderItemPrefab = ItemAsset(view.fodderItemPrefab, "FodderItem", typeof(FeedPetWarehouseFodderController));
            view.certificateItemPrefab = ItemAsset(view.certificateItemPrefab, "CertificateItem", typeof(FeedPetWarehouseCertificiItemController));
            Pages(view.pageScrollView, 4);
            foreach (var c in new Component[] { view.emptyText, view.gotoShopBtn }) c.transform.SetParent(view.emptyRoot.transform);
            foreach (var hidden in new Component[] { view.emptyRoot.transform, view.confirmBtn, view.leftBtn, view.rightBtn }) hidden.gameObject.SetActive(false);
        };
        // the feed shop: its product card is an asset
        LuaFramework.ResourceManager.PrefabSetup["FeedPetShopView"] = asset =>
        {
            var view = asset.GetComponent<FeedPet_shopView>();
            view.fodder_Prefab = ItemAsset(view.fodder_Prefab, "FeedShopItem", typeof(FeetPet_shopController));
        };
        // the feed-pet friend list: its row prefab is an asset; the rows page six at a time
        LuaFramework.ResourceManager.PrefabSetup["FeetFriendLIstView"] = asset =>
        {
            var view = asset.GetComponent<FeetFriendListView>();
            view.itemPref = ItemAsset(view.itemPref, "FeetFriendItem", typeof(FeetFriendItemController));
            Pages(view.pageScrollView, 6);
        };
        // the guardian's log: its item prefab (a log entry) and the entry's row prefab are assets
        LuaFramework.ResourceManager.PrefabSetup["GuardianLogView"] = asset =>
        {
            var view = asset.GetComponent<GuardianLogView>();
            view.commonMsgItemPref = ItemAsset(view.commonMsgItemPref, "CommonMsgItem", typeof(CommonMsgItemController));
            var item = view.commonMsgItemPref.GetComponent<CommonMsgItem>();
            item.commonMsgRowPref = ItemAsset(item.commonMsgRowPref, "CommonMsgRow", typeof(CommonMsgRow));
        };
        // the 3D pet and guardian models are clicked through their colliders (FenceManager, RoadManager) and found by
        // the AR capture's center rays (AR_UI_View): a sphere of 15 model units around the model
        foreach (var model in Enum.GetNames(typeof(PetType)).Append("guardian"))
            LuaFramework.ResourceManager.PrefabSetup[model] = asset => asset.AddComponent<SphereCollider>().radius = 15;
        SceneManager.RegisterScene(Entry, BuildEntry);
        SceneManager.RegisterScene(Game, BuildGame);
    }

    /// <summary>The entry scene: the version check's canvas (its hotManager starts the hot update), the entry prompt
    /// and the announcement note.</summary>
    static void BuildEntry()
    {
        Place("VersionManager", asset =>
        {
            var hot = asset.GetComponent<VersionManager>().hotManager;
            hot.AddComponent<LuaFramework.GameManager>();
            hot.SetActive(false);
        }, typeof(VersionManager));
        Place("EntryPromptManager", null, typeof(EntryPromptManager));
        Place("TMPNoteVeiw", asset =>
        {
            // the note's text sits in a scroll view's content, as in the prefab
            var note = asset.GetComponent<TMPNoteVeiw>();
            note.announcementTxt.transform.SetParent(asset.transform.Find("Scroll View/Viewport/Content"));
            note.BtnUrl.transform.Find("Text");
            var area = asset.AddComponent<TestTextArea>(); // places the note's link button over the URL in its text
            UnityEngine.Object.DestroyImmediate(area.textComp.gameObject);
            area.textComp = note.announcementTxt;
        }, typeof(TMPNoteVeiw));
    }

    /// <summary>The game scene.</summary>
    static void BuildGame()
    {
        Place("MyKBEMain", null, typeof(MyKBEMain));
        var gameService = Place("GameService", null, typeof(GameService)).GetComponent<GameService>();
        // AppMain's gameService field is the scene's GameService, not a second one of its own
        Place("AppMain", asset =>
        {
            var app = asset.GetComponent<AppMain>();
            UnityEngine.Object.DestroyImmediate(app.gameService.gameObject);
            app.gameService = gameService;
        }, typeof(AppMain), typeof(cn.sharesdk.unity3d.ShareSDK));
        Place("Main Camera", asset => { asset.tag = "MainCamera"; asset.GetComponent<Camera>().orthographic = true; }, typeof(Camera), typeof(CameraManager));
        Place("Perspective Camera", asset => asset.tag = "perspectCam", typeof(Camera));
        Place("fencePetRoot", asset => asset.tag = "fencePetRoot");
        Place("roadPetRoot", asset => asset.tag = "roadPetRoot");
        Place("LandManager", asset =>
        {
            // the panels and the tree-state controller come from UiManager (null in the scene); the land prefab is an asset
            var lands = asset.GetComponent<LandManager>();
            foreach (var c in new Component[] { lands.enlargePanel, lands.sawPanel, lands.treeStateCtl }) UnityEngine.Object.DestroyImmediate(c.gameObject);
            lands.enlargePanel = null; lands.sawPanel = null; lands.treeStateCtl = null;
            lands.landPrefab = ItemAsset(lands.landPrefab, "land", typeof(LandController));
            var land = lands.landPrefab.GetComponent<LandView>(); // the enlarge sign is the enlarge click
            UnityEngine.Object.DestroyImmediate(land.enlargeSpriteClick.gameObject);
            land.enlargeSpriteClick = land.mEnlargeSign.AddComponent<SpriteClickListener>();
        }, typeof(LandManager), typeof(SortingLayerManager));
        Place("RoadManager", asset =>
        {
            // four roads of seven points each, which the roaming pets and the guardian walk
            var roads = asset.GetComponent<RoadManager>();
            roads.roadRoots = new System.Collections.Generic.List<Transform>();
            for (int r = 0; r < 4; r++)
            {
                var road = asset.transform.Find("road" + r);
                for (int i = 0; i < 7; i++) road.Find("point" + i).localPosition = new Vector3(i * 0.7f - 2f, 1.5f - r, 0);
                roads.roadRoots.Add(road);
            }
        }, typeof(RoadManager));
        // the fence's pets and their countdown widgets (an item prefab asset, pooled under content)
        Place("FenceManager", null, typeof(FenceManager));
        Place("FenceUIManager", asset =>
        {
            var fence = asset.GetComponent<FenceUIManager>();
            fence.FencePetUIViewPrefab = ItemAsset(fence.FencePetUIViewPrefab, "FencePetUIView", typeof(FencePetUIController));
            var widget = fence.FencePetUIViewPrefab.GetComponent<FencePetUIView>(); // its countdown and hand show by the pet's state
            foreach (var c in new Component[] { widget.remainTimeTxt, widget.remaimProgressBar, widget.harvestHandBtn }) c.gameObject.SetActive(false);
        }, typeof(FenceUIManager));
        Place("LandEffectManager", asset =>
        {
            var effects = asset.GetComponent<LandEffectManager>(); // its effect prefab is an asset
            effects.landEffectPrefab = ItemAsset(effects.landEffectPrefab, "landEffect", typeof(LandEffectView));
        }, typeof(LandEffectManager));
        Place("CanvasManager", null, typeof(CanvasManager));
        Place("PromptManager", null, typeof(PromptManager));
        Place("ToastManager", null, typeof(ToastManager));
        Place("ARToastManager", null, typeof(ARToastManager));
        Place("EventSystem", null, typeof(EventSystem));
        var ui = Place("UI", asset =>
        {
            var views = asset.GetComponent<ViewManager>();
            UnityEngine.Object.DestroyImmediate(views.mainView.gameObject); // UiManager sets it
            views.mainView = null;
            foreach (var root in new[] { "specific", "GlobalView", "basicView", "Canvas_overlay" }) asset.transform.Find(root);
            // the farm's world buttons: the feed-pet room and the zlgs button
            var worldButtons = asset.GetComponent<UiManager>().worldBtnObj;
            worldButtons.Find("RoomBtnView").gameObject.AddComponent<RoomBtnView>();
            worldButtons.Find("ZlgsBtnIconCrtlView").gameObject.AddComponent<ZlgsBtnIconCrtlView>();
            asset.transform.Find("GuardianBubbleView").gameObject.AddComponent<GuardianBubbleView>(); // the guardian's speech bubble
            // the E-coin award after a capture, on the overlay canvas (over the AR camera): its coin frames and stars
            var award = asset.transform.Find("Canvas_overlay/AR_EcoinsAwardView").gameObject.AddComponent<AR_EcoinsAwardView>();
            award.spriteAni.sprites = Array.ConvertAll(new[] { 1, 2, 3 }, i => new Sprite { name = "ecoin" + i });
            award.stars = Enumerable.Range(0, 3).Select(i => award.transform.Find("star" + i).GetComponent<UnityEngine.UI.Image>()).ToList();
        }, typeof(ViewManager), typeof(UiManager));
        // the world buttons are world objects, not among the UI's views (a shown view stops the camera and road clicks)
        ui.GetComponent<UiManager>().worldBtnObj.SetParent(null);
        // the AR capture: its perspective camera (off until a capture, turned by the phone's gyro) holds the webcam's
        // quad and the capture's canvas (AR_UI_View's arrows, scan and progress, the success panel, the back buttons);
        // the pet's root is placed in front of it
        Place("ARCapture", asset =>
        {
            var ar = asset.GetComponent<ARView>();
            ar.perspectiveCam.enabled = false;
            ar.perspectiveCam.gameObject.AddComponent<ARTrackCamera>();
            ar.webCamCarrier_Quad.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
            foreach (var t in new Transform[] { ar.webCamCarrier_Quad, ar.UICanvasRT, ar.petFinalTrans }) t.SetParent(ar.perspectiveCam.transform);
            ar.petFinalTrans.localPosition = new Vector3(0, -100, 1000); // where the caught pet is shown, before the camera
            foreach (var c in new Component[] { ar.arUIView, ar.successRoot.transform, ar.topPropAnimTrans }) c.transform.SetParent(ar.UICanvasRT);
            foreach (var c in new Component[] { ar.titleTxt, ar.beltEffect, ar.backBtn0, ar.backBtn1 }) c.transform.SetParent(ar.successRoot.transform);
            ar.successEffects = new[] { ar.successRoot.transform.Find("effect0"), ar.successRoot.transform.Find("effect1") };
            ar.successRoot.SetActive(false);
            var ui = ar.arUIView;
            ui.arView = ar;
            ar.backBtn.transform.SetParent(ui.transform);
            foreach (var c in new Component[] { ui.leftArrow, ui.rightArrow, ui.arrowTipTxt }) c.transform.SetParent(ui.arrowRoot.transform);
            foreach (var c in new Component[] { ui.scanCircle, ui.scanLine, ui.progressText }) c.transform.SetParent(ui.scanRoot.transform);
        }, typeof(ARView));
    }

    /// <summary>A list's item prefab as an asset (not a child of the view) in place of the child the placeholder filled in.</summary>
    static GameObject ItemAsset(GameObject filled, string name, Type component)
    {
        UnityEngine.Object.DestroyImmediate(filled);
        return GameObject.CreatePlaceholder(name, component);
    }

    /// <summary>A paged list's empty page state and its page size.</summary>
    static void Pages(PageScrollView pages, int itemsInAPage)
    {
        pages.itemList = new System.Collections.Generic.List<GameObject>();
        pages.pageProgressMap = new System.Collections.Generic.List<float>();
        pages.itemsInAPage = itemsInAPage;
    }

    /// <summary>A scene object: a placeholder carrying the components, set up by <paramref name="setup"/>, then woken.</summary>
    static GameObject Place(string name, Action<GameObject> setup, params Type[] components)
    {
        var asset = GameObject.CreatePlaceholder(name, components.Length > 0 ? components[0] : null);
        for (int i = 1; i < components.Length; i++) asset.AddComponent(components[i]);
        setup?.Invoke(asset);
        var go = UnityEngine.Object.Instantiate(asset);
        go.name = name;
        return go;
    }
}
