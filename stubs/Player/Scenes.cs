// Stand-in for the project's two Unity scenes: builds their root objects, in wake order, as the scenes hold them.
// Scene objects are placeholders (DESIGN.md), so their serialized references are filled with blank children.
using System;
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
        // the HUD's currency texts in the MainView prefab
        LuaFramework.ResourceManager.PrefabSetup["MainView"] = asset =>
        {
            foreach (var name in new[] { "coins", "eCoins", "eggs", "atms", "diamonds", "yuan" })
                asset.transform.Find(name).gameObject.AddComponent<EconomicText>().propertyName = name;
        };
        // the friend panel: its three tab toggles in one group, and each page's scroll list with its item prefab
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
            foreach (var (page, item) in new (PageScrollMgr, Type)[] { (view.friendListView, typeof(FriendItemController)),
                (view.friendMessageView, typeof(FriendMessageController)), (view.friendDiscoverView, typeof(FriendPromoteController)) })
            {
                page.prefab.AddComponent(item);
                page.pageScrollView.itemList = new System.Collections.Generic.List<GameObject>();
                page.pageScrollView.pageProgressMap = new System.Collections.Generic.List<float>();
                page.pageScrollView.itemsInAPage = CONST.FRIENDLIST_PAGEITEMS_THRESHOLD;
            }
        };
        // the message centre: its three tab toggles in one group; its item prefabs and their rows are prefabs of their own
        LuaFramework.ResourceManager.PrefabSetup["MessageView"] = asset =>
        {
            var view = asset.GetComponent<MessageView>();
            var tabs = asset.transform.Find("tabs").gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            foreach (var toggle in new[] { view.commonTgl, view.consumeTgl, view.giftTgl }) toggle.group = tabs;
            GameObject Prefab(string name, Type type) { var p = GameObject.CreatePlaceholder(name, type); p.m_Placeholder = false; return p; }
            foreach (var old in new[] { view.commonMsgItemPref, view.activeMsgItemPref, view.awardBoxItemPref }) UnityEngine.Object.DestroyImmediate(old);
            view.commonMsgItemPref = Prefab("CommonMsgItem", typeof(CommonMsgItemController));
            view.commonMsgItemPref.GetComponent<CommonMsgItem>().commonMsgRowPref = Prefab("CommonMsgRow", typeof(CommonMsgRow));
            view.activeMsgItemPref = Prefab("ActiveMsgItem", typeof(ActiveMsgItemController));
            var active = view.activeMsgItemPref.GetComponent<ActiveMsgItem>();
            active.commonMsgRowPref = view.commonMsgItemPref.GetComponent<CommonMsgItem>().commonMsgRowPref;
            active.activeMsgRowPref = Prefab("ActiveMsgRow", typeof(ActiveMsgRow));
            view.awardBoxItemPref = Prefab("AwardBoxItem", typeof(AwardBoxController));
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
        Place("GameService", null, typeof(GameService));
        Place("AppMain", null, typeof(AppMain), typeof(cn.sharesdk.unity3d.ShareSDK));
        Place("Main Camera", asset => asset.tag = "MainCamera", typeof(Camera), typeof(CameraManager));
        Place("Perspective Camera", asset => asset.tag = "perspectCam", typeof(Camera));
        Place("fencePetRoot", asset => asset.tag = "fencePetRoot");
        Place("roadPetRoot", asset => asset.tag = "roadPetRoot");
        Place("LandManager", asset =>
        {
            // the panels and the tree-state controller come from UiManager (null in the scene); the land prefab is an asset
            var lands = asset.GetComponent<LandManager>();
            foreach (var c in new Component[] { lands.enlargePanel, lands.sawPanel, lands.treeStateCtl }) UnityEngine.Object.DestroyImmediate(c.gameObject);
            lands.enlargePanel = null; lands.sawPanel = null; lands.treeStateCtl = null;
            UnityEngine.Object.DestroyImmediate(lands.landPrefab);
            lands.landPrefab = GameObject.CreatePlaceholder("land", typeof(LandController));
            var land = lands.landPrefab.GetComponent<LandView>(); // the enlarge sign is the enlarge click
            UnityEngine.Object.DestroyImmediate(land.enlargeSpriteClick.gameObject);
            land.enlargeSpriteClick = land.mEnlargeSign.AddComponent<SpriteClickListener>();
        }, typeof(LandManager), typeof(SortingLayerManager));
        Place("CanvasManager", null, typeof(CanvasManager));
        Place("PromptManager", null, typeof(PromptManager));
        Place("ToastManager", null, typeof(ToastManager));
        Place("ARToastManager", null, typeof(ARToastManager));
        Place("EventSystem", null, typeof(EventSystem));
        Place("UI", asset =>
        {
            var views = asset.GetComponent<ViewManager>();
            UnityEngine.Object.DestroyImmediate(views.mainView.gameObject); // UiManager sets it
            views.mainView = null;
            foreach (var root in new[] { "specific", "GlobalView", "basicView", "Canvas_overlay" }) asset.transform.Find(root);
            // the farm's world buttons: the feed-pet room and the zlgs button
            var worldButtons = asset.GetComponent<UiManager>().worldBtnObj;
            worldButtons.Find("RoomBtnView").gameObject.AddComponent<RoomBtnView>();
            worldButtons.Find("ZlgsBtnIconCrtlView").gameObject.AddComponent<ZlgsBtnIconCrtlView>();
        }, typeof(ViewManager), typeof(UiManager));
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
