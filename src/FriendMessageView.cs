using System.Collections.Generic;
using UnityEngine;
using CoreFramework;
using static Utils;

/// <summary>
/// Shows incoming friend messages as pooled items in a paged scroll view. The model list comes from
/// Model.GetAll each time it is read. Show asks the server for the message list; item creation
/// follows AddFriendMessageItemMsg, and FriendMessageSortMsg binds any unbound models, re-sorts and
/// rebuilds the pages. Deletions arrive either directly or through UICache.delFriendMessageItemGo
/// during a sort.
/// </summary>
public class FriendMessageView : PageScrollMgr
{

    private ObjPool<FriendMessageController> objPool;

    /// <summary>
    /// The list is fetched fresh from Model on every access rather than cached here.
    /// </summary>
    List<FriendMessageModel> msgList
    {
        get
        {
            return Model.GetAll<FriendMessageModel>();
        }
    }

    protected override bool showPageNavBtns
    {
        get
        {
            if (msgList == null)
            {
                return false;
            }
            return msgList.Count > CONST.FRIENDLIST_PAGEITEMS_THRESHOLD;
        }
    }

    void OnSortMsg(FriendMessageSortMsg msg)
    {
        msgList.ForEach(model => {
            if (!model.hasBind)
            {
                BindModelToItem(model);
            }
            model.NotifyChange(NotifyViewType.sort);
        });

        // A pending deletion stored in UICache is applied after sorting, then cleared.
        if (UICache.delFriendMessageItemGo != null)
        {
            DelFriendMessageItem(UICache.delFriendMessageItemGo);
            UICache.delFriendMessageItemGo = null;
        }
        pageScrollView.Init();
    }



    void OnAddFriendMessageItemMsg(AddFriendMessageItemMsg msg)
    {
        BindModelToItem(msg.model);
    }

    private void BindModelToItem(FriendMessageModel model)
    {
        var item = objPool.GetElement();
        item.BindModel(model);

        model.NotifyChange(NotifyViewType.show);
        pageScrollView.itemList.Add(item.gameObject);
    }

    void OnDeleteFriendMessageItemMsg(DeleteFriendMessageItemMsg msg)
    {
        DelFriendMessageItem(msg.go);
    }

    void DelFriendMessageItem(GameObject go)
    {
        go.SetActive(false);
        pageScrollView.itemList.Remove(go);
    }


    protected override void Start()
    {
        base.Start();
        // The pool is created in Start, so add messages handled before Start would have no pool to
        // draw from.
        objPool = new ObjPool<FriendMessageController>(prefab, itemRoot);
    }

    public override void Show()
    {
        // Only sends the request here. Items appear later through the add and sort messages.
        KBEngine.Account.baseCall.Friends.reqFriendMessageList();
        base.Show();
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        this.AddListener<FriendMessageSortMsg>(OnSortMsg);
        this.AddListener<AddFriendMessageItemMsg>(OnAddFriendMessageItemMsg);
        this.AddListener<DeleteFriendMessageItemMsg>(OnDeleteFriendMessageItemMsg);
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        this.RemoveListener<FriendMessageSortMsg>(OnSortMsg);
        this.RemoveListener<AddFriendMessageItemMsg>(OnAddFriendMessageItemMsg);
        this.RemoveListener<DeleteFriendMessageItemMsg>(OnDeleteFriendMessageItemMsg);
    }
}
