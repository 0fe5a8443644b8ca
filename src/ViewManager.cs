/*
 * Root UI collection that gathers the child view controllers, sizes its children to the screen and
 * turns messages into view changes. Login and main-view messages switch to one page. AR messages
 * toggle a mask, and the friend message closes land panels. CheckAnyFunctionPanelOpen scans the
 * collection for an open view, ignoring the main view, the guardian bubble and the shake
 * countdown. The static instance is set in Awake.
 */
using CoreFramework;
using System;
using UnityEngine;

public class ViewManager : CoreFramework.UIViewCollection
{
    public MainView mainView;
    public static ViewManager instance;

    public GameObject maskForAR;
    GuardianBubbleView _guardianBubble;

    public ShakeCountdownView _shakeCountdownView;

    /// <summary>
    /// Returns false only for the GuardianBubbleView. The component is found by object name and
    /// cached; when no such object is found, it returns true without caching and searches again on
    /// the next call.
    /// </summary>
    public bool guardianBubble(UIViewController uIView) {
        if (_guardianBubble == null) {
            if (GameObject.Find("GuardianBubbleView") == null) return true;
            _guardianBubble = GameObject.Find("GuardianBubbleView").GetComponent<GuardianBubbleView>();
            if (uIView == _guardianBubble) {
                return false; }
        }else if (uIView == _guardianBubble) {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Same rule as guardianBubble, for the object named "shakeCountdown". The field is public, so
    /// an assigned reference skips the lookup.
    /// </summary>
    public bool shakeCountdownView(UIViewController uIView)
    {
        if (_shakeCountdownView == null)
        {
            if (GameObject.Find("shakeCountdown") == null) return true;
            _shakeCountdownView = GameObject.Find("shakeCountdown").GetComponent<ShakeCountdownView>();
            if (_shakeCountdownView == uIView)
            {
                return false;
            }
        }
        else if (uIView == _shakeCountdownView)
        {
            return false;
        }

        return true;
    }
    protected override void Awake()
    {
        SetSizeDelta(GameTool.UIScreen());
        instance = this;
        maskForAR.SetActive(false);
        // The default GetComponentsInChildren skips inactive objects, so only views active at
        // Awake are added; the Contains check prevents duplicates.
        Array.ForEach(GetComponentsInChildren<UIViewController>(), vc => {
            if (!_Collection.Contains(vc)) _Collection.Add(vc);
        });
    }

    public void InitUi(GameInitMsg msg) {
        Invoke("init", 3.0f);
    }

    void init() {
    }

    private void SetSizeDelta(Vector2 screen)
    {
        // Every direct child must have a RectTransform, otherwise the cast yields null and the
        // assignment throws.
        foreach (Transform child in transform)
        {
            (child as RectTransform).sizeDelta = screen;
        }
    }

    protected override void OnEnable()
    {
        AddListener<ShowLoginViewMsg>(ShowLogin);
        AddListener<ShowMainViewMsg>(ShowMainView);
        AddListener<ShowFriendViewMsg>(ShowFriendView);
        AddListener<ShowARCaptureMsg>(OnShowARCaptureView);
        AddListener<HideARCaptureMsg>(OnHideARCaptureView);
        AddListener<GameInitMsg>(InitUi);
    }

    protected override void OnDisable()
    {
        RemoveListener<ShowLoginViewMsg>(ShowLogin);
        RemoveListener<ShowMainViewMsg>(ShowMainView);
        RemoveListener<ShowFriendViewMsg>(ShowFriendView);
        RemoveListener<ShowARCaptureMsg>(OnShowARCaptureView);
        RemoveListener<HideARCaptureMsg>(OnHideARCaptureView);
        RemoveListener<GameInitMsg>(InitUi);
    }

    void ShowLogin(ShowLoginViewMsg msg)
    {
        ShowOneView(PageModel.Login);
    }

    void ShowMainView(ShowMainViewMsg msg)
    {
        Debuger.LogFormat("showMainView");
        // Auto-rotation is re-enabled before the home page is shown.
        GameTool.SetScreenAutoRotation();
        ShowOneView(PageModel.Home);
    }
    void OnShowARCaptureView(ShowARCaptureMsg msg)
    {
        maskForAR.SetActive(true);
    }

    void OnHideARCaptureView(HideARCaptureMsg msg)
    {
        maskForAR.SetActive(false);
    }

    public void HideAllFunctionPanel()
    {
        Debuger.Log("HideAllFunctionPanel");
        // Passes null, which works because ShowMainView never reads its message.
        ShowMainView(null);
    }

    public bool CheckAnyFunctionPanelOpen()
    {
        var result = false;

        foreach (var owner in _Collection)
        {
            // The first open view that passes all filters ends the scan. An open mainView alone
            // yields false.
            if (owner.isShow && owner != mainView && guardianBubble(owner) && shakeCountdownView(owner))
            {
                result = true;
                break;
            }
        }

        return result;
    }

    void ShowFriendView(ShowFriendViewMsg msg)
    {
        // The two panels are null-checked before hiding, but treeStateCtl is used without a check.
        if (MonoSingleton<LandManager>.Instance.enlargePanel != null)
        {
            MonoSingleton<LandManager>.Instance.enlargePanel.Hide();
        }

        if (MonoSingleton<LandManager>.Instance.sawPanel != null)
        {
            MonoSingleton<LandManager>.Instance.sawPanel.Hide();
        }

        MonoSingleton<LandManager>.Instance.treeStateCtl.UnBindModel();
    }
}
