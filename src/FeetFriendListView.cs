/*
 * Shows the pet-feeding friend list as a paged scroll view and keeps it in step with friend data
 * that arrives as messages. InitUi builds one pooled item per FriendModel.All entry and registers
 * it in both itemList and pageScrollView.itemList. It then sends sort notifications in AllSort
 * order, and pageScrollView.Init runs last. Add, delete and sort messages update the same two
 * lists or re-sort and re-init the scroll view. While the view is shown, FixedUpdate starts a
 * RefreshLeftRightBtn loop that shows or hides the page arrows every 0.2 s. A separate coroutine,
 * started by StartGetFriendInfo, requests the friend list every 4 s until the hide message stops
 * it.
 */
using CoreFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Utils;
using DG.Tweening;
using model;
using KBEngine;
using LuaFramework;

/// <summary>
/// 喂宠好友列表
/// </summary>
public class FeetFriendListView : UIViewController
{
    /// <summary>
    /// Empty-state object: sort messages and the end of the spin show it when FriendModel.All is
    /// empty, and guest logins show it while the spin is active.
    /// </summary>
    public GameObject withoutFriends;
    // 滚动显示列表页选项对象
    public GameObject itemPref;
    public GameObject itemRoot;
    public Button leftBtn;
    public Button rightBtn;
    public Button closeBtn;
    public Button gotoHomeBtn;
    public PageScrollView pageScrollView;
    /// <summary>
    /// Start and InitUi both create the pool when it is still null, so whichever of the two runs
    /// first sets it up.
    /// </summary>
    public ObjPool<FeetFriendItemController> objPool;
    public ToggleGroup toggleGroup;
    public GameObject MaskImage;
    /// <summary>
    /// Set on the first run of RefreshLeftRightBtn and cleared in Hide; FixedUpdate starts the
    /// arrow loop only while this is false.
    /// </summary>
    bool refreshLeftRightBtnRunning = false;

    private FarmState farmState
    {
        get
        {
            return GameService.state.farmState;
        }
    }
    private List<FeetFriendItemView> _itemList;
    /// <summary>
    /// Never returns null, because the first read creates an empty list. InitUi,
    /// UpdateAddFrientList and UpdateRemoveFrientList change it together with
    /// pageScrollView.itemList, so both hold the same items.
    /// </summary>
    public List<FeetFriendItemView> itemList
    {
        get
        {
            if (_itemList == null)
            {
                _itemList = new List<FeetFriendItemView>();
            }
            return _itemList;
        }
    }
    /// <summary>
    /// Sprite names passed to SetSprite; the arrow loop applies only the lit one.
    /// </summary>
    string ImagLightName = "YZC_genduo";
    string ImageHuiName = "YZC_genduo2";
    /// <summary>
    /// Arrows are needed only with more than six friends: 7 friends gives true and 6 gives false. A
    /// null friend list counts as none.
    /// </summary>
    bool showPageNavBtns
    {
        get
        {
            if (FriendModel.All == null)
            {
                return false;
            }
            return FriendModel.All.Count > 6;
        }
    }



    protected override void Start()
    {
        base.Start();

        // The right arrow starts hidden; the arrow loop turns it on once there is a next page.
        rightBtn.gameObject.SetActive(false);

        if (objPool == null)
            objPool = new ObjPool<FeetFriendItemController>(itemPref, itemRoot.transform);
        
        var rt = content.transform as RectTransform;
    }

    public override void InitUi()
    {
        if (objPool == null)
        { 
            objPool = new ObjPool<FeetFriendItemController>(itemPref, itemRoot.transform);
        }
        float scale = UnityEngine.Screen.width * 1.0f / UnityEngine.Screen.height;
        var rt = content.transform as RectTransform;


        Debuger.Log("InitUIFeetFriend");
        // Each friend gets an item controller from the pool, which is bound to its model before
        // the show notification is sent. The item's GameObject and its FeetFriendItemView then go
        // into the two lists.
        FriendModel.All.ForEach(delegate (FriendModel Model)
        {
            FeetFriendItemController itemController = objPool.GetElement();
            itemController.BindModel(Model);
            Model.NotifyChange(NotifyViewType.show);
            pageScrollView.itemList.Add(itemController.gameObject);
            itemList.Add(itemController.GetComponent<FeetFriendItemView>());
        });

        // Sort notifications follow AllSort order, and pageScrollView.Init comes after both passes
        // so it sees the full item list.
        FriendModel.AllSort.ForEach(delegate (FriendModel model)
        {
            model.NotifyChange(NotifyViewType.sort);
        });

        pageScrollView.Init();
    }


    /// <summary>
    /// Handler for ShowFeedPetFriendListViewMsg; the message content is not used.
    /// </summary>
    public void Show(ShowFeedPetFriendListViewMsg msg)
    {
        ShowFrientList();
    }

    void ShowFrientList()
    {
        // Sets the upper-right offset from the anchors to (0, -756), which moves the panel's top
        // edge 756 units down before it is shown.
        GetComponent<RectTransform>().offsetMax = new Vector2(0f, -756f);
        base.Show();
        pageScrollView.Init();
    }


    // 更新排序
    void updateListSort(FriendSortMsg msg)
    {
        // The empty-state object follows the current friend count. Models are then re-notified in
        // AllSort order, and the scroll view is re-initialised to match.
        withoutFriends.SetActive(FriendModel.All.Count == 0);
        FriendModel.AllSort.ForEach(delegate (FriendModel model)
        {
            model.NotifyChange(NotifyViewType.sort);
        });

        pageScrollView.Init();
    }

    void StartGetFriendNewInfo(StartGetFriendInfo msg)
    {
        // Started by name so that StopGetFriendNewInfo can stop it with the same string; Unity
        // stops a string-started coroutine only by that name.
        StartCoroutine("RefreshFriendInfos");
    }

    void StopGetFriendNewInfo(HideFeedPetFriendListViewMsg msg)
    {
        UICache.IsFriendToggle = false;
        StopCoroutine("RefreshFriendInfos");
    }


    private IEnumerator RefreshFriendInfos()
    {
        Debug.Log("start RefreshFriendInfos");
        // The first request goes out one frame after the start message, and later requests follow
        // every 4 s for as long as the loop runs.
        yield return null;
        while (true)
        {
            KBEngine.Account.baseCall.Friends.reqFriendList();
            yield return Yield.GetYieldForSeconds(4.0f);

        }
    }

    IEnumerator RefreshLeftRightBtn()
    {
        refreshLeftRightBtnRunning = true;
        while (true)
        {
            // Checks every 0.2 s. With pageCount 3, page 0 shows only the right arrow, page 1
            // shows both, and page 2 shows only the left.
            yield return Yield.GetYieldForSeconds(0.2f);
            if (showPageNavBtns)
            {
                // 翻页按钮显示
                if (pageScrollView.currPage == 0)
                {
                    leftBtn.gameObject.SetActive(false);
                }
                else
                {
                    SetSprite(leftBtn.image, ImagLightName);
                    leftBtn.gameObject.SetActive(true);
                }

                if (pageScrollView.currPage == pageScrollView.pageCount - 1)
                {
                    rightBtn.gameObject.SetActive(false);
                }
                else
                {
                    SetSprite(rightBtn.image, ImagLightName);
                    rightBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                // 翻页按钮显示
                if (leftBtn.gameObject.activeSelf || rightBtn.gameObject.activeSelf)
                {
                    leftBtn.gameObject.SetActive(false);
                    rightBtn.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Runs only while the view is shown. StartCoroutine runs the loop up to its first yield at
    /// once, which sets refreshLeftRightBtnRunning, so the next physics step does not start another
    /// loop.
    /// </summary>
    void FixedUpdate()
    {
        if (!isShow)
        {
            return;
        }
        if (refreshLeftRightBtnRunning)
        {
            return;
        }
        StartCoroutine(RefreshLeftRightBtn());
    }

    void UpdateRemoveFrientList(DeleteFriendMsg msg)
    {
        // The deleted item's GameObject is deactivated and taken out of both lists, which keeps
        // them matched.
        GameObject itObj = msg.go;
        itObj.SetActive(false);
        itemList.Remove(itObj.GetComponent<FeetFriendItemView>());
        pageScrollView.itemList.Remove(itObj);
    }

    /// <summary>
    /// Does the same per-friend setup as InitUi for one new model, appending it at the end of both
    /// lists.
    /// </summary>
    void UpdateAddFrientList(AddFriendMsg msg)
    {
        FriendModel model = msg.model;
        FeetFriendItemController itemController = objPool.GetElement();
        itemController.BindModel(model);
        model.NotifyChange(NotifyViewType.show);
        pageScrollView.itemList.Add(itemController.gameObject);
        itemList.Add(itemController.GetComponent<FeetFriendItemView>());
    }

    public override void Hide()
    {
        Debuger.Log("fiendList Hide");
        // Re-inits the scroll view with true, goes back to page 0 and hides the left arrow.
        // Clearing the running flag lets FixedUpdate start a fresh arrow loop the next time the
        // view is shown.
        pageScrollView.Init(true);
        pageScrollView.currPage = 0;
        leftBtn.gameObject.SetActive(false);
        refreshLeftRightBtnRunning = false;
        base.Hide();

    }

    void Hide(HideFeedPetFriendListViewMsg msg)
    {
        UICache.FriendDbid = 0;
        // When the player is on a friend's farm, state returns to self and gotoHomeBtnClick
        // reloads the player's own farm before the panel hides.
        if (farmState != FarmState.self)
        {
            GameService.state.farmState = FarmState.self;
            gotoHomeBtnClick();
        }
        Hide();
    }

    void OnShowFriendList(ShowFriendListSpinMsg msg)
    {
        // Non-guests get the mask while the spin runs. Guests get the empty-state object instead,
        // with no mask.
        if (GameService.state.loginType != LoginType.guest)
        {
            MaskImage.SetActive(true);
            withoutFriends.SetActive(false);
        }
        else
        {
            Debug.Log("youke");
            MaskImage.SetActive(false);
            withoutFriends.SetActive(true);
        }
    }

    void OnHideFriendList(HideFriendListSpinMsg msg)
    {
        MaskImage.SetActive(false);
        // When the spin ends, the mask goes away and the empty-state object reflects whether any
        // friends arrived.
        withoutFriends.SetActive(FriendModel.All.Count == 0);
    }

    void CloseBtnClick()
    {
        // On the player's own farm, closing sends HideFeedPetFriendListViewMsg, which reaches both
        // Hide and StopGetFriendNewInfo. On a friend's farm, close only returns home.
        if (farmState == FarmState.self)
        {
            TMessage.Notify<HideFeedPetFriendListViewMsg>(null, true);
        }
        else
        {
            gotoHomeBtnClick();
        }
    }

    /// <summary>
    /// Switches state back to the player's own farm, requests all farm info with argument 0 and
    /// clears the friend id. It then swaps the home button back to the close button, reversing
    /// SetGotoBtn.
    /// </summary>
    void gotoHomeBtnClick()
    {
        GameService.state.farmState = FarmState.self;
        GameTool.InitFeet();
        KBEngine.Account.baseCall.Farm.reqAllFarmInfo(0UL);
        UICache.FriendDbid = 0L;
        gotoHomeBtn.gameObject.SetActive(false);
        closeBtn.gameObject.SetActive(true);
    }

    void SetGotoBtn(GotoFriendFeetMsg msg)
    {
        gotoHomeBtn.gameObject.SetActive(true);
        closeBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each registration here has a matching removal in OnDisable. HideFeedPetFriendListViewMsg has
    /// two handlers, Hide and StopGetFriendNewInfo.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(closeBtn, CloseBtnClick);
        AddButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        AddButtonListener(rightBtn, pageScrollView.BtnRightGo);
        AddButtonListener(gotoHomeBtn, gotoHomeBtnClick);
        this.AddListener<FriendSortMsg>(updateListSort);
        this.AddListener<ShowFeedPetFriendListViewMsg>(Show);
        this.AddListener<GotoFriendFeetMsg>(SetGotoBtn);
        this.AddListener<HideFeedPetFriendListViewMsg>(Hide);
        this.AddListener<AddFriendMsg>(UpdateAddFrientList);
        this.AddListener<DeleteFriendMsg>(UpdateRemoveFrientList);
        this.AddListener<ShowFriendListSpinMsg>(OnShowFriendList);
        this.AddListener<HideFriendListSpinMsg>(OnHideFriendList);
        this.AddListener<StartGetFriendInfo>(StartGetFriendNewInfo);
        this.AddListener<HideFeedPetFriendListViewMsg>(StopGetFriendNewInfo);
      
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(closeBtn, CloseBtnClick);
        RemoveButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        RemoveButtonListener(rightBtn, pageScrollView.BtnRightGo);
        RemoveButtonListener(gotoHomeBtn, gotoHomeBtnClick);
        this.RemoveListener<FriendSortMsg>(updateListSort);
        this.RemoveListener<ShowFeedPetFriendListViewMsg>(Show);
        this.RemoveListener<GotoFriendFeetMsg>(SetGotoBtn);
        this.RemoveListener<HideFeedPetFriendListViewMsg>(Hide);
        this.RemoveListener<AddFriendMsg>(UpdateAddFrientList);
        this.RemoveListener<DeleteFriendMsg>(UpdateRemoveFrientList);
        this.RemoveListener<ShowFriendListSpinMsg>(OnShowFriendList);
        this.RemoveListener<HideFriendListSpinMsg>(OnHideFriendList);
        this.RemoveListener<StartGetFriendInfo>(StartGetFriendNewInfo);
        this.RemoveListener<HideFeedPetFriendListViewMsg>(StopGetFriendNewInfo);
      
   
    }
}
