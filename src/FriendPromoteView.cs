/*
 * Drives the friend-recommendation page. It builds the list from pooled rows, shows a countdown to
 * the next refresh and sends friend requests for an id the player types in. When a cached
 * FriendPromoteSortMsg is waiting, Show turns it into one AddFriendPromoteItemMsg per player,
 * followed by a final FriendPromoteSortMsg. The handlers registered in OnEnable then bind rows,
 * re-sort the list and store the refresh stamp. The typed id passes through OnRequestClick, and
 * the server's answer arrives in OnRequestFriendRespMsg. A shared flag tells the answer handler
 * which kind of feedback to show.
 */
using KBEngine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Utils;

public class FriendPromoteView : PageScrollMgr
{

    /// <summary>
    /// Set from the last FriendPromoteSortMsg and read every second to render the countdown text;
    /// it is cast to int when passed to the formatter.
    /// </summary>
    private long refreshTimeStamp;

    /// <summary>
    /// Filled by long.TryParse in OnRequestClick and reused by the later checks in the same chain,
    /// including the friend-list lookup lambda.
    /// </summary>
    private long cachedUUID;

    /// <summary>
    /// Raised on every click of the request button and lowered after any RequestFriendRespMsg, so
    /// the response handler can choose a named prompt over a generic toast.
    /// </summary>
    private bool requestFromSearch;

    public Button requestBtn;

    public InputField dbidInput;

    public Text refreshRemainTxt;

    public Text emptyTxt;

    protected override bool showPageNavBtns
    {
        get
        {
            return false;
        }
    }

    private ObjPool<FriendPromoteController> objPool;

    /// <summary>
    /// Queries the model store on every access, so each read returns the current set of promote
    /// models rather than a list kept by this view.
    /// </summary>
    private List<FriendPromoteModel> promoteModels
    {
        get
        {
            return CoreFramework.Model.GetAll<FriendPromoteModel>(true);
        }
    }

    private void OnSortMsg(FriendPromoteSortMsg msg)
    {
        Debug.Log("FriendPromoteSortMsg count:" + promoteModels.Count);

        promoteModels.ForEach(delegate (FriendPromoteModel model)
        {
            model.NotifyChange(NotifyViewType.sort);
        });
        // Rebuilds the page layout after each model has reacted to the sort notification, then
        // shows the empty-state label only when no models exist.
        pageScrollView.Init(false);
        refreshTimeStamp = msg.refreshTimeStamp;
        emptyTxt.gameObject.SetActive(promoteModels.Count == 0);
    }

    private void OnAddFriendPromoteItemMsg(AddFriendPromoteItemMsg msg)
    {
        Debug.Log("OnAddFriendPromoteItemMsg");
        AddPromoteItem(msg.model);
    }

    /// <summary>
    /// Takes a controller from the pool created in Start and binds it; the show notification lets
    /// the bound controller display the model.
    /// </summary>
    private void AddPromoteItem(FriendPromoteModel model)
    {
        FriendPromoteController friendPromoteController = objPool.GetElement(false);
        friendPromoteController.BindModel(model);
        model.NotifyChange(NotifyViewType.show);
    }

    private void OnDeleteFriendPromoteItemMsg(DeleteFriendPromoteItemMsg msg)
    {
        DelPromoteItem(msg.go);
    }

    /// <summary>
    /// Deactivates the row and drops it from the scroll view's item list so paging no longer counts
    /// it.
    /// </summary>
    private void DelPromoteItem(GameObject go)
    {
        Debug.Log("OnDeleteFriendPromoteItemMsg");
        go.SetActive(false);
        pageScrollView.itemList.Remove(go);
    }

    public override void Show()
    {
        Debug.Log("showPromoteView");
        UICache.IsPromoteToggle = true;
        base.Show();
        if (dbidInput.keyboardType != TouchScreenKeyboardType.NumberPad)
        {
            dbidInput.keyboardType = TouchScreenKeyboardType.NumberPad;
        }
        // When a cached sort message is waiting, the list is rebuilt. Existing promote models are
        // deleted first so stale entries do not mix with the new ones. One model per info is then
        // sent through AddFriendPromoteItemMsg, and the sort message goes last so OnSortMsg sees
        // the full set. For example, three infos give three add notifications and then one sort
        // that reinitialises the page.
        if (GameService.state.cachedMessages.ContainsKey<FriendPromoteSortMsg>())
        {
            FriendPromoteSortMsg message = GameService.state.cachedMessages.GetMessage<FriendPromoteSortMsg>(true);
            CoreFramework.Model.DeleteAll<FriendPromoteModel>();
            message.infos.ForEach(delegate (FRIEND_INFO2 info)
            {
                Debug.Log(info.ToLongStr());
                FriendPromoteModel model = new FriendPromoteModel(info);
                CoreFramework.TMessage.Notify(new AddFriendPromoteItemMsg
                {
                    model = model
                });
            });
            CoreFramework.TMessage.Notify(new FriendPromoteSortMsg
            {
                refreshTimeStamp = message.refreshTimeStamp
            });
        }
    }

    private void OnSimServerTimePerSecMsg(SimServerTimePerSecMsg msg)
    {
        string remainTimeAndProgress = GameTool.GetRemainTimeAndProgress(msg.iValue, (int)refreshTimeStamp, true);
        refreshRemainTxt.text = string.Format("推荐好友于{0}刷新", remainTimeAndProgress);
    }

    private void OnRequestClick()
    {
        // The field is cleared before validation, so a rejected id must be retyped. Checks run in
        // order and stop at the first failure: empty text, not a long, the player's own dbid,
        // zero, already a friend. Only after all of them pass is the request sent.
        var dbidStr = dbidInput.text;
        requestFromSearch = true;
        dbidInput.text = string.Empty;
        if (dbidStr.IsNullOrEmpty())
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("输入框不可为空", TOAST_TYPE.landscape, false);
        }
        else if (!long.TryParse(dbidStr, out cachedUUID))
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("id不合法, 请重新输入!", TOAST_TYPE.landscape, false);
        }
        else if (cachedUUID == (long)UserInfo.instance.dbid)
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("不能添加自己为好友", TOAST_TYPE.landscape, false);
        }
        else if (cachedUUID == 0)
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("该玩家不存在", TOAST_TYPE.landscape, false);
        }
        else if (CoreFramework.Model.GetAll<FriendModel>().Exists((FriendModel x) => x.DBId == cachedUUID))
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("对方已经是你的好友了!", TOAST_TYPE.landscape, false);
        }
        else
        {
            Account.baseCall.Friends.reqAddFriend((ulong)cachedUUID, 0);
        }
    }

    private void OnRequestFriendRespMsg(RequestFriendRespMsg msg)
    {
        var retStr = msg.retStr;
        // Only the fixed success text counts as success; any other text is shown unchanged in a
        // prompt.
        if (retStr.Equals("申请成功"))
        {
            if (requestFromSearch)
            {
                var nickName = msg.info.Name;
                MonoSingleton<PromptManager>.Instance.Show(string.Format("已成功向<color=#458d6d>{0}</color>发送好友申请", nickName), delegate
                {
                }, null);
            }
            else
            {
                CoreFramework.UIViewSingleton<ToastManager>.Instance.Show("已向该玩家发送好友申请", TOAST_TYPE.landscape, false);
            }
        }
        else
        {
            MonoSingleton<PromptManager>.Instance.Show(retStr, delegate
            {
            }, null);
        }
        requestFromSearch = false;
    }

    public override void Hide()
    {
        base.Hide();
        UICache.IsPromoteToggle = false;
    }

    protected override void Start()
    {
        base.Start();
        // The pool is built here, after base.Start, so AddPromoteItem needs Start to have run
        // before item messages arrive.
        objPool = new ObjPool<FriendPromoteController>(prefab, itemRoot);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Listeners exist only while the object is enabled; OnDisable removes the same set,
        // including the button handler.
        this.AddListener<FriendPromoteSortMsg>(OnSortMsg);
        this.AddListener<AddFriendPromoteItemMsg>(OnAddFriendPromoteItemMsg);
        this.AddListener<DeleteFriendPromoteItemMsg>(OnDeleteFriendPromoteItemMsg);
        this.AddListener<SimServerTimePerSecMsg>(OnSimServerTimePerSecMsg);
        this.AddListener<RequestFriendRespMsg>(OnRequestFriendRespMsg);
        AddButtonListener(requestBtn, OnRequestClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        this.RemoveListener<FriendPromoteSortMsg>(OnSortMsg);
        this.RemoveListener<AddFriendPromoteItemMsg>(OnAddFriendPromoteItemMsg);
        this.RemoveListener<DeleteFriendPromoteItemMsg>(OnDeleteFriendPromoteItemMsg);
        this.RemoveListener<SimServerTimePerSecMsg>(OnSimServerTimePerSecMsg);
        this.RemoveListener<RequestFriendRespMsg>(OnRequestFriendRespMsg);
        RemoveButtonListener(requestBtn, OnRequestClick);
    }
}
