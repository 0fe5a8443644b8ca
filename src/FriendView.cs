/*
 * Hosts the friends window with three tabs: the friend list, messages and discovery. Each tab
 * toggle shows or hides its sub-view. ShowFriendViewMsg either opens all tabs or a
 * friend-list-only mode, which can also hide the list tab itself for giving. Hide closes every
 * sub-view and undoes the give-mode tab change. Bus messages also drive the unread badge, the mask
 * and the give view, and all subscriptions are tied to OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendView : UIViewControllerWithCloseBtn {

    /// <summary>
    /// Tab toggles are indexed by position: 0 drives the friend list, 1 the message view and 2 the
    /// discover view, as wired in OnEnable.
    /// </summary>
    public Toggle[] toggles;
    public FriendListView friendListView;
    public FriendMessageView friendMessageView;
    public FriendPromoteView friendDiscoverView;
    public Text unreadTxt;
    public GameObject unreadRoot;
    public GameObject maskObj;
    public GiveView giveView;

    public override void InitUi()
    {
        friendListView.InitUi();
        friendMessageView.InitUi();
        friendDiscoverView.InitUi();
    }

    public void Show(ShowFriendViewMsg msg)
    {
        base.Show();
        Debug.Log(msg==null);
        // Full mode shows all three tabs and the unread badge. List-only mode hides tabs 1 and 2
        // and their views, and also hides tab 0 when the message asks for giving.
        if (!msg.onlyShowFriendList)
        {
           
            ShowUnread(UICache.unreadFriendMsgCount);
            toggles[1].gameObject.SetActive(true);
            toggles[2].gameObject.SetActive(true);
        }
        else
        {
            toggles[1].gameObject.SetActive(false);
            toggles[2].gameObject.SetActive(false);
            if (msg.IsGive)
            {
                toggles[0].gameObject.SetActive(false);
            }
            else
            {
                toggles[0].gameObject.SetActive(true);
            }
            friendDiscoverView.Hide();
            friendMessageView.Hide();
        }
        // ToggleFriendList is also called directly because setting isOn to a value it already has
        // raises no onValueChanged event, which would leave the list hidden.
        toggles[0].isOn = true;
        ToggleFriendList(true);
        maskObj.SetActive(true);
    }


    private void ToggleFriendList(bool b)
    {
        if (b)
        {
            friendListView.Show();
        }
        else
        {
            friendListView.Hide();
        }
    }
  
    private void ToggleFriendState(bool b)
    {
        if (b)
        {
            friendMessageView.Show();
        }
        else
        {
            friendMessageView.Hide();
        }
    }

    private void ToggleFriendDiscover(bool b)
    {
        if (b)
        {
            friendDiscoverView.Show();
        }
        else
        {
            friendDiscoverView.Hide();
        }
    }

    private void OnUnReadFriendMsgCountMsg(UnReadFriendMsgCountMsg msg)
    {
        ShowUnread(msg.count);
    }

    /// <summary>
    /// The badge appears only for positive counts; zero or a negative count hides it.
    /// </summary>
    private void ShowUnread(int unreadCount)
    {
        Debug.Log("showUnread:" + unreadCount);
        if (unreadCount > 0)
        {
            unreadRoot.SetActive(true);
            unreadTxt.text = unreadCount + string.Empty;
        }
        else
        {
            unreadRoot.SetActive(false);
        }
    }

    private void Hide(HideFriendViewMsg msg)
    {
        Hide();
    }

    private void OnShowFriendViewMaskMsg(ShowFriendViewMaskMsg msg)
    {
        maskObj.SetActive(true);
    }

    private void OnHideFriendViewMaskMsg(HideFriendViewMaskMsg msg)
    {
        maskObj.SetActive(false);
    }

    public override void Hide()
    {
        friendListView.Hide();
        friendMessageView.Hide();
        friendDiscoverView.Hide();

        // Give mode can leave tab 0 hidden, so Hide restores it and clears the flag before the
        // base hide runs.
        if (UICache.isGiveFruit)
        {
            UICache.isGiveFruit = false;
            toggles[0].gameObject.SetActive(true);
        }


        base.Hide();

    }

    private void ShowGiveView(ShowGiveViewMsg msg)
    {
        // The give view is initialised with the item and the friend before it is shown.
        giveView.InitView(msg.item,msg.friend);
        giveView.Show();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        this.AddListener<ShowFriendViewMsg>(Show);
        this.AddListener<HideFriendViewMsg>(Hide);
        this.AddListener<UnReadFriendMsgCountMsg>(OnUnReadFriendMsgCountMsg);
        this.AddListener<ShowGiveViewMsg>(ShowGiveView);

        this.AddListener<ShowFriendViewMaskMsg>(OnShowFriendViewMaskMsg);
        this.AddListener<HideFriendViewMaskMsg>(OnHideFriendViewMaskMsg);

        toggles[0].onValueChanged.AddListener(ToggleFriendList);

        toggles[1].onValueChanged.AddListener(ToggleFriendState);

        toggles[2].onValueChanged.AddListener(ToggleFriendDiscover);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        this.RemoveListener<ShowFriendViewMsg>(Show);
        this.RemoveListener<HideFriendViewMsg>(Hide);
        this.RemoveListener<UnReadFriendMsgCountMsg>(OnUnReadFriendMsgCountMsg);
        this.RemoveListener<ShowGiveViewMsg>(ShowGiveView);

        this.RemoveListener<ShowFriendViewMaskMsg>(OnShowFriendViewMaskMsg);
        this.RemoveListener<HideFriendViewMaskMsg>(OnHideFriendViewMaskMsg);

        toggles[0].onValueChanged.RemoveListener(ToggleFriendList);

        toggles[1].onValueChanged.RemoveListener(ToggleFriendState);

        toggles[2].onValueChanged.RemoveListener(ToggleFriendDiscover);
    }


}
