/*
 * Drives the feed-pet main screen: it fills a paged scroll view with one pooled place item per
 * FeedPetModel, opens and closes the warehouse panel through a toggle, and opens the friend list.
 * A warehouse request arrives as a message and is held in showFeed. It is forwarded only when the
 * toggle callback runs, so OnShowFeetPetMask must set showFeed before it switches the toggle on. A
 * coroutine polls the current page to show or hide the arrow buttons; FixedUpdate starts it once
 * per showing and Hide stops it.
 */
using UnityEngine;
using System.Collections.Generic;
using static Utils;
using CoreFramework;
using System.Collections;
using UnityEngine.UI;
using uTools;
using KBEngine;

public class FeedPetView : UIViewControllerWithCloseBtn {

    /// <summary>
    /// Pending warehouse-open message. OnShowFeetPetMask sets it, and OnWarehouseToggle consumes
    /// and clears it.
    /// </summary>
    private ShowFeedPetWarehouseViewMsg showFeed;
    #region 组件
    public Button shopBtn;
    public Button myPetBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button friendBtn;
    public Toggle warehouseToggle;
    public PageScrollView pageScrollView;
    public uTweenAlpha tweenAlpha0;
    public uTweenAlpha tweenAlpha1;
    public uTweenPosition tweenPosition0;
    public uTweenPosition tweenPosition1;
    public GameObject alphaObj0;
    public GameObject alphaObj1;
    public GameObject toggleMask;
    public GameObject ItemPrefabs;
    public Transform ItemParents;
    public ScrollRect scrollRect;
    #endregion
    Utils.ObjPool<FeedPlaceItemController> feedItem_objPool;
    public void Show(ShowFeedPetViewMsg msg) {
        // Resets the warehouse toggle before showing, so the screen opens with the warehouse panel
        // closed.
        warehouseToggle.isOn = false;
        base.Show();
    }

    void OnShowFeetPetMask(ShowFeedPetWarehouseViewMsg msg)
    {
        if (msg == null)
        {
            return;
        }

        showFeed = msg;
        // Unity only raises onValueChanged when the value changes. If the toggle is already on,
        // OnWarehouseToggle does not run, and showFeed stays held until the next change.
        warehouseToggle.isOn = true;

    }
   private void OnWarehouseToggle(bool b)
    {
        Debug.Log("warehouseToggle:"+b);
        alphaObj0.gameObject.SetActive(b);
        tweenPosition0.enabled = b;
        toggleMask.SetActive(b);
        // Puts the mask above its siblings. When opening, the toggle itself is then raised above
        // the mask.
        toggleMask.transform.SetAsLastSibling();
        if (b)
        {
           // Forwards the held message. A null message opens the warehouse without a place, so its
           // confirm button stays hidden.
           TMessage.Notify(showFeed);
           warehouseToggle.transform.SetAsLastSibling();
        }else
        {
            TMessage.Notify<HideFeedPetWarehouseViewMsg>(null);
        }
        // Cleared in both branches so a request is never replayed on a later toggle.
        showFeed = null;
    }

    void OnFriendListToggle() {
        Debug.Log("FriendListToggle:");
        GameTool.playBttonMus();
        UICache.IsFriendToggle = true;
        Account.baseCall.Friends.reqOpenFriendList("farm");
        TMessage.Notify<ShowFeedPetFriendListViewMsg>(null);
        TMessage.Notify<ShowFriendListSpinMsg>(null);
    }

    void OnFeedPetWarehouseViewCloseMsg(FeedPetWarehouseViewCloseMsg msg)
    {
        alphaObj0.gameObject.SetActive(false);
        tweenPosition0.enabled = false;
        warehouseToggle.isOn = false;
    }

    public override void Hide() {
        // While FeedPetModel.isPlayFumo() is true, the screen does not close and none of the reset
        // below happens.
        if (FeedPetModel.isPlayFumo()) {
            return;
        }
        TMessage.Notify<HideFeedPetWarehouseViewMsg>(null);
        TMessage.Notify<HideFeedPetFriendListViewMsg>(null);
        UICache.IsFriendToggle = false;
        pageScrollView.Init(true);
        pageScrollView.currPage = 0;
        leftBtn.gameObject.SetActive(false);
        // Clearing the flag lets FixedUpdate start a fresh arrow coroutine the next time the
        // screen is shown.
        refreshLeftRightBtnRunning = false;
        if (refreshLeftRightBtnCoroutine != null) StopCoroutine(refreshLeftRightBtnCoroutine);
        base.Hide();
    }

    public override void InitUi() {
        GreatFeetPlace(null);
    }

    private void GreatFeetPlace(GreatFeedPlaceMsg msg)
    {
        if (feedItem_objPool == null)
        {
            feedItem_objPool = new Utils.ObjPool<FeedPlaceItemController>(ItemPrefabs, ItemParents);
        }
        Debug.Log(22222);
        int i = 0;
        // The list is refilled in FeedPetModel.All order. Moving each item to last sibling keeps
        // the on-screen order the same as the list.
        pageScrollView.itemList.Clear();
        FeedPetModel.All.ForEach(model => {
            i++;
            Debug.Log(model.ToString()+"  "+i);
            var item = feedItem_objPool.GetElement(false);
            item.transform.SetAsLastSibling();
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
            pageScrollView.itemList.Add(item.gameObject);
        });
        // Rebuilds the pages after the list is refilled. GreatFeedPlaceMsg triggers the same
        // rebuild at runtime.
        pageScrollView.Init(true);       
    }

    bool refreshLeftRightBtnRunning;
    Coroutine refreshLeftRightBtnCoroutine;
    /// <summary>
    /// Starts the arrow coroutine only while the screen is shown and only when none is running. The
    /// coroutine sets the running flag on its first step.
    /// </summary>
    void FixedUpdate()
    {
        if (!isShow) { return; }
        if (refreshLeftRightBtnRunning)
        {
            return;
        }
        refreshLeftRightBtnCoroutine = StartCoroutine(RefreshLeftRightBtn());

    }

    IEnumerator RefreshLeftRightBtn()
    {
        refreshLeftRightBtnRunning = true;
        while (true)
        {
            yield return Yield.GetYieldForSeconds(0.2f);
            // Page 0 hides the left arrow, and a currPage equal to pageCount hides the right one.
            // For example, with pageCount 2, page 1 shows both arrows and page 2 shows only the
            // left.
            if (pageScrollView.currPage == 0)
            {
                leftBtn.gameObject.SetActive(false);
            }else
            {
                leftBtn.gameObject.SetActive(true);
            }
            if(pageScrollView.currPage == pageScrollView.pageCount)
            {
                rightBtn.gameObject.SetActive(false);
            }else
            {
                rightBtn.gameObject.SetActive(true);
            }
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Each subscription made here has a matching removal in OnDisable.
        AddListener<GreatFeedPlaceMsg>(GreatFeetPlace);
        AddListener<ShowFeedPetViewMsg>(Show);
        AddButtonListener(shopBtn, () => {
            TMessage.Notify<ShowFeedPetShopViewMsg>(null);
        });
        AddButtonListener(myPetBtn, () => {
            TMessage.Notify<ShowFeedMyPetViewMsg>(null);
        });
        AddListener<ShowFeedPetWarehouseViewMsg>(OnShowFeetPetMask);
        AddListener<FeedPetWarehouseViewCloseMsg>(OnFeedPetWarehouseViewCloseMsg);
        warehouseToggle.onValueChanged.AddListener(OnWarehouseToggle);
        AddButtonListener(friendBtn, OnFriendListToggle);


        AddButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        AddButtonListener(rightBtn, pageScrollView.BtnRightGo);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<GreatFeedPlaceMsg>(GreatFeetPlace);
        RemoveListener<ShowFeedPetViewMsg>(Show);
        RemoveButtonAllListeners(shopBtn);
        RemoveButtonAllListeners(myPetBtn);
        RemoveListener<ShowFeedPetWarehouseViewMsg>(OnShowFeetPetMask);
        RemoveListener<FeedPetWarehouseViewCloseMsg>(OnFeedPetWarehouseViewCloseMsg);
        RemoveButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        RemoveButtonListener(rightBtn, pageScrollView.BtnRightGo);
        warehouseToggle.onValueChanged.RemoveListener(OnWarehouseToggle);
        RemoveButtonListener(friendBtn, OnFriendListToggle);
    }
}
