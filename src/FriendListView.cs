/*
 * Shows the friend list as pages of pooled item views, keeping pageScrollView.itemList in step
 * with FriendModel.All and the sort order in FriendModel.AllSort. Messages add, delete and re-sort
 * items, and the spin messages switch between a loading mask and the "no friends" panel.
 * UICache.IsFriendToggle makes the server open-list request happen once per opening. Hide clears
 * that flag again. Between StartGetFriendInfo and HideFeedPetFriendListViewMsg, a coroutine polls
 * the server for the friend list every four seconds. A tap outside the item action buttons closes
 * any open item menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using static Utils;

public class FriendListView : PageScrollMgr
{

    public GameObject withoutFriends;
    public ObjPool<FriendItemController> objPool;
    public List<FriendItemView> itemList;

    public ToggleGroup toggleGroup;
    public GameObject MaskImage;

    string ImagLightName = "TY_Button_hy05";
    string ImageHuiName = "TY_Button_hy06";

    /// <summary>
    /// The page arrows appear only when the friend count exceeds
    /// CONST.FRIENDLIST_PAGEITEMS_THRESHOLD, and stay hidden before FriendModel.All exists.
    /// </summary>
    protected override bool showPageNavBtns
    {
        get
        {
            if (FriendModel.All == null)
            {
                return false;
            }
            return FriendModel.All.Count > CONST.FRIENDLIST_PAGEITEMS_THRESHOLD;
        }
    }


    public override void InitUi()
    {
        Debug.Log("friendlistview initUI");
        rightBtn.gameObject.SetActive(false);
        // The pool is built once and reused on later InitUi calls.
        if (objPool == null)
        {
            objPool = new ObjPool<FriendItemController>(prefab, itemRoot.transform);
        }
        float screen = Screen.width * 1f / Screen.height;
        RectTransform rec = content.transform as RectTransform;


        // Items are created in FriendModel.All order. The sort notification that follows then
        // reorders them by AllSort before the scroll view is rebuilt.
        FriendModel.All.ForEach(model => {
            AddFriendItem(model);
        });

        FriendModel.AllSort.ForEach((FriendModel model) => {
            model.NotifyChange(NotifyViewType.sort);

        });
        pageScrollView.Init();
    }

    public override void Show()
    {
        withoutFriends.SetActive(FriendModel.All.Count == 0);
        Debuger.LogFormat("friendListView.Show()  count:{0} IsFriendToggle:{1}", FriendModel.All.Count, UICache.IsFriendToggle);
        UICache.toShowFriendListView = false;
        // The open request, menu hiding and spinner only run while IsFriendToggle is false. A
        // repeated Show while already open just refreshes the empty-state panel.
        if (UICache.IsFriendToggle == false)
        {
            UICache.IsFriendToggle = true;
            TMessage.Notify<HideFriendItemMenuMsg>();
            UICache.toShowFriendListView = true;
            // Guests skip the server request. OnShowFriendList then shows the empty panel instead
            // of the mask.
            if (GameService.state.loginType != LoginType.guest)
            {
                KBEngine.Account.baseCall.Friends.reqOpenFriendList("friend");
            }
            Debuger.Log("请求打开好友列表: farmState=" + GameService.state.farmState);

            TMessage.Notify<ShowFriendListSpinMsg>();
        }
        
        base.Show();
    }

    /// <summary>
    /// 定时从kbe请求好友信息
    /// </summary>
    /// <param name="msg"></param>
    void StartGetFriendNewInfo(StartGetFriendInfo msg)
    {
        // Started by name so StopGetFriendNewInfo can stop it by name. StopAllCoroutines in Hide
        // or OnDisable also ends it.
        StartCoroutine("RefreshFriendInfos");
    }

    void StopGetFriendNewInfo(HideFeedPetFriendListViewMsg msg)
    {
        UICache.IsFriendToggle = false;
        StopCoroutine("RefreshFriendInfos");
    }

    IEnumerator RefreshFriendInfos()
    {
        Debug.Log("start RefreshFriendInfos");
        // Waits one frame before the first request. After that it asks every four seconds until
        // stopped.
        yield return null;
        while (true)
        {
            KBEngine.Account.baseCall.Friends.reqFriendList();
            yield return Utils.Yield.GetYieldForSeconds(4f);
        }
    }



    void OnDeleteFriendMsg(DeleteFriendMsg msg)
    {
        DelFriendItem(msg.go);
    }

    void OnAddFriendMsg(AddFriendMsg msg)
    {
        AddFriendItem(msg.model);
    }

    private void AddFriendItem(FriendModel friendModel)
    {
        var itemController = objPool.GetElement();
        itemController.BindModel(friendModel);
        friendModel.NotifyChange(NotifyViewType.show);
        pageScrollView.itemList.Add(itemController.gameObject);
    }

    /// <summary>
    /// The item is only deactivated and dropped from the page list. Its model binding is left as it
    /// was.
    /// </summary>
    private void DelFriendItem(GameObject go)
    {
        Debug.Log("OnDeleteFriendMsg");
        go.SetActive(false);
        pageScrollView.itemList.Remove(go);
    }

    void Update()
    {
        if (ARView.isShowing)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            bool result = true;
            string name = string.Empty;
            // Taps on the four friend-action buttons leave the open menu alone. Any other tap, on
            // UI or not, closes menus and unchecks every item toggle.
            if (GameTool.IsClickOnUI(ref name))
            {
                if (name == "GotoFarmBtn" || name == "GiveLandBtn" || name == "InviteStoleBtn" || name == "GiveSkinBtn")
                {
                    result = false;
                }
            }
            if (result)
            {
                TMessage.Notify<HideFriendItemMenuMsg>();
                ToggleAllItemsOff();
            }
        }
    }

    private void ToggleAllItemsOff()
    {
        pageScrollView.itemList.ForEach(item => item.GetComponent<FriendItemView>().toggle.isOn = false);
    }
    /// <summary>
    /// 重新排序
    /// </summary>
    /// <param name="msg"></param>
    void OnSortMsg(FriendSortMsg msg)
    {
        // Models not yet bound to an item, such as newly arrived friends, get one before the sort
        // notification.
        withoutFriends.SetActive(FriendModel.All.Count == 0);
        FriendModel.AllSort.ForEach((FriendModel model) =>
        {
            if (!model.hasBind)
            {
                AddFriendItem(model);
            }
            model.NotifyChange(NotifyViewType.sort);
        });

        // A deletion stored in UICache is applied here, after sorting, and then cleared so it runs
        // once.
        if (UICache.delFriendItemGo != null)
        {
            DelFriendItem(UICache.delFriendItemGo);
            UICache.delFriendItemGo = null;
        }
        pageScrollView.Init();
    }

    void OnShowFriendList(ShowFriendListSpinMsg msg)
    {
        if (GameService.state.loginType != LoginType.guest)
        {
            MaskImage.SetActive(true);
            withoutFriends.SetActive(false);
        }
        else
        {
            MaskImage.SetActive(false);
            withoutFriends.SetActive(true);
        }
            
    }

    void OnHideFriendList(HideFriendListSpinMsg msg)
    {
        MaskImage.SetActive(false);
        withoutFriends.SetActive(FriendModel.All.Count == 0);
    }

    private void Hide(HideFriendListViewMsg msg)
    {
        Hide();
        TMessage.Notify<HideGiveFriendSkinMsg>();
    }

    public override void Hide()
    {
        Debuger.Log("fiendList Hide");
        // Resets paging to page 0 and clears IsFriendToggle, so the next Show asks the server
        // again.
        pageScrollView.Init(true);

        pageScrollView.currPage = 0;
        leftBtn.gameObject.SetActive(false);

        refreshLeftRightBtnRunning = false;
        UICache.IsFriendToggle = false;
        Debuger.Log(" 关闭好友列表");
        TMessage.Notify<HideGiveLandInfoViewMsg>();
        TMessage.Notify<HideFriendListSpinMsg>();
        StopAllCoroutines();

        base.Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        this.AddListener<HideFriendListViewMsg>(Hide);
        this.AddListener<DeleteFriendMsg>(OnDeleteFriendMsg);
        this.AddListener<AddFriendMsg>(OnAddFriendMsg);
        this.AddListener<FriendSortMsg>(OnSortMsg);
        this.AddListener<ShowFriendListSpinMsg>(OnShowFriendList);
        this.AddListener<HideFriendListSpinMsg>(OnHideFriendList);
        this.AddListener<StartGetFriendInfo>(StartGetFriendNewInfo);
        this.AddListener<HideFeedPetFriendListViewMsg>(StopGetFriendNewInfo);
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        this.RemoveListener<HideFriendListViewMsg>(Hide);
        this.RemoveListener<DeleteFriendMsg>(OnDeleteFriendMsg);
        this.RemoveListener<AddFriendMsg>(OnAddFriendMsg);
        this.RemoveListener<FriendSortMsg>(OnSortMsg);
        this.RemoveAllListeners<ShowFriendListSpinMsg>();
        this.RemoveAllListeners<HideFriendListSpinMsg>();
        this.RemoveListener<StartGetFriendInfo>(StartGetFriendNewInfo);
        this.RemoveListener<HideFeedPetFriendListViewMsg>(StopGetFriendNewInfo);
        StopAllCoroutines();
    }
}
