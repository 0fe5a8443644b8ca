/*
 * Runs the share-activity panel: copying the download link, opening a share mask with WeChat and
 * Moments targets, and three reward buttons tied to share counts 1, 3 and 5. Every button look
 * goes through SetBtnState. It is fed by server state in the bound ActivityModel (UpdateItem), by
 * ShowShareNum messages counted locally, and by ShareActivityViewMsg award replies. Sharing only
 * opens after the link has been copied. Listeners are attached in OnEnable and removed in
 * OnDisable, so the panel reacts only while enabled.
 */
using cn.sharesdk.unity3d;
using CoreFramework;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShareView : UIViewController
{
    public InputField GameSiteIpt;
    public Button CopyBtn;
    public Button ShareBtn;
    public Button GetBtn1;
    public Button GetBtn2;
    public Button GetBtn3;
    public Button MaskBtn;
    public Button weichatBtn;
    public Button weiMomentBtn;
    /// <summary>
    /// UpdateItem reads CanAward and FinishNum from this model, so UpdateView or Init must set it
    /// before a refresh.
    /// </summary>
    public ActivityModel info;
    public GameObject ShareMske;
    public Image GetImage1;
    public Image GetImage2;
    public Image GetImage3;
    /// <summary>
    /// CopyClick sets this and ShareClick checks it; this class never clears it, so one copy
    /// unlocks sharing for the component's lifetime.
    /// </summary>
    public bool isCopyUrl=false;
    /// <summary>
    /// Local count of ShowShareNum messages; only the values 1 to 3 change a button.
    /// </summary>
    private int ShareNum = 0;
    /// <summary>
    /// Sprite names passed to SetBtnState: grey, orange, and the claimed marker, which SetBtnState
    /// handles by hiding the button and showing its image instead.
    /// </summary>
    string btn_hui = "Button_hui";
    string btn_org = "Button_big-orange";
    string btn_Get = "Activity_Frame_lq";
    /// <summary>
    /// Only the update type re-derives the buttons from the model; other types store the model
    /// without touching the buttons.
    /// </summary>
    public override void UpdateView(Model Info, NotifyViewType type)
    {
        info = Info as ActivityModel;
        if (type == NotifyViewType.update)
        {
            UpdateItem();
            Debuger.Log("shareUpdateItem");
        }
        else
        {
            ShowItem();

        }
    }
    void UpdateItem()
    {
        Debuger.Log("info.CanAward="+ info.CanAward+ "info.FinishNum=" +info.FinishNum);
        // CanAward works as a bit set of claimable rewards: 4 marks the first, 2 the second and 1
        // the third, and each claimable button turns orange and clickable. For example, 6 (4+2)
        // makes buttons 1 and 2 orange, while button 3 is grey below 5 finishes and shows the
        // claimed marker at 5 or more.
        switch (info.CanAward)
        {
            // When nothing is claimable, FinishNum alone decides how many buttons show the claimed
            // marker, using thresholds 1, 3 and 5; FinishNum 4 marks buttons 1 and 2 and greys
            // button 3.
            case 0:
                if (info.FinishNum == 0)
                {
                    SetBtnState(GetBtn1, false, btn_hui);
                    SetBtnState(GetBtn2, false, btn_hui);
                    SetBtnState(GetBtn3, false, btn_hui);
                }
                else if (info.FinishNum < 3)
                {
                    SetBtnState(GetBtn1, false, btn_Get);
                    SetBtnState(GetBtn2, false, btn_hui);
                    SetBtnState(GetBtn3, false, btn_hui);
                }
                else if (info.FinishNum < 5 && info.FinishNum >= 3)
                {
                    SetBtnState(GetBtn1, false, btn_Get);
                    SetBtnState(GetBtn2, false, btn_Get);
                    SetBtnState(GetBtn3, false, btn_hui);
                }
                else if (info.FinishNum >= 5)
                {
                    SetBtnState(GetBtn1, false, btn_Get);
                    SetBtnState(GetBtn2, false, btn_Get);
                    SetBtnState(GetBtn3, false, btn_Get);
                }
                break;
            // Only the third reward is claimable; the first two show the claimed marker whatever
            // FinishNum is.
            case 1:
                SetBtnState(GetBtn1, false, btn_Get);
                SetBtnState(GetBtn2, false, btn_Get);
                SetBtnState(GetBtn3, true, btn_org);
                break;
            case 2:
                SetBtnState(GetBtn1, false, btn_Get);
                SetBtnState(GetBtn2, true, btn_org);
                if (info.FinishNum < 5)
                {
                    SetBtnState(GetBtn3, false, btn_hui);
                }
                else
                {
                    SetBtnState(GetBtn3, false, btn_Get);
                }
                break;
            case 3:
                SetBtnState(GetBtn1, false, btn_Get);
                SetBtnState(GetBtn2, true, btn_org);
                SetBtnState(GetBtn3, true, btn_org);
                break;
            case 4:
                if (info.FinishNum < 5)
                {
                    SetBtnState(GetBtn1, true, btn_org);
                    SetBtnState(GetBtn2, false, btn_hui);
                    SetBtnState(GetBtn3, false, btn_hui);
                }
                else
                {
                    SetBtnState(GetBtn1, true, btn_org);
                    SetBtnState(GetBtn2, false, btn_Get);
                    SetBtnState(GetBtn3, false, btn_Get);
                }
                break;
            case 5:                
                SetBtnState(GetBtn1, true, btn_org);
                SetBtnState(GetBtn2, false, btn_Get);
                SetBtnState(GetBtn3, true, btn_org);
                break;
            case 6:
                SetBtnState(GetBtn1, true, btn_org);
                SetBtnState(GetBtn2, true, btn_org);
                if(info.FinishNum < 5)
                {
                    SetBtnState(GetBtn3, false, btn_hui);
                }
                else
                {
                    SetBtnState(GetBtn3, false, btn_Get);
                }
                break;
            case 7:
                SetBtnState(GetBtn1, true, btn_org);
                SetBtnState(GetBtn2, true, btn_org);
                SetBtnState(GetBtn3, true, btn_org);
                break;
            default:
                break;
        }
    }

    void ShowItem()
    {
    }
    /// <summary>
    /// Binds the activity whose ActivityType is "ShareActivity" and refreshes the buttons. With no
    /// such activity it returns early and leaves info and the buttons unchanged. It needs an
    /// ActivityItemController on the same GameObject.
    /// </summary>
    public void Init()
    {
        Debuger.Log("ShareInit1");
        if(ActivityModel.All.Find(x => x.ActivityType == "ShareActivity") ==null)
        {
            return;
        }
        info = ActivityModel.All.Find(x => x.ActivityType == "ShareActivity");
        ActivityItemController item = gameObject.GetComponent<ActivityItemController>();
        item.BindModel(info);
        UpdateItem();
        Debuger.Log("ShareInit");
    }
    /// <summary>
    /// The claimed-marker sprite is never applied: the button is hidden and its matching GetImage
    /// shown. Any other sprite is applied, interactability is set from instate, and the button is
    /// shown with its first child's Outline grey for the grey sprite and orange otherwise. Buttons
    /// other than GetBtn1 and GetBtn2 map to GetImage3.
    /// </summary>
    void SetBtnState(Button btn,bool instate, string color)
    {
        if(color == btn_Get)
        {
            btn.transform.SetActive(false);
            if (btn == GetBtn1)
            {
                GetImage1.transform.SetActive(true);
            }
            else if (btn == GetBtn2)
            {
                GetImage2.transform.SetActive(true);
            }
            else
            {
                GetImage3.transform.SetActive(true);
            }
        }
        else
        {
            SetSprite(btn.image, color);
            btn.interactable = instate;
            btn.transform.SetActive(true);
            if (color == btn_hui)
            {
                btn.transform.GetChild(0).GetComponent<Outline>().effectColor = new Color(105 /255f, 105/255f, 105 /255f);
            }
            else
            {
                btn.transform.GetChild(0).GetComponent<Outline>().effectColor = new Color(239 /255f, 98 /255f, 22 /255f);
            }
            if (btn == GetBtn1)
            {
                GetImage1.transform.SetActive(false);
            }
            else if (btn == GetBtn2)
            {
                GetImage2.transform.SetActive(false);
            }
            else
            {
                GetImage3.transform.SetActive(false);
            }
        }
        
    }
    /// <summary>
    /// Marks the link as copied, then passes the input field text to the current activity's
    /// onClickCopy method.
    /// </summary>
    void CopyClick()
    {
        isCopyUrl = true;
        UIViewSingleton<ToastManager>.Instance.Show("已复制", TOAST_TYPE.landscape);
        Utils.currentActivity.Call("onClickCopy", GameSiteIpt.text);
    }

    /// <summary>
    /// Without a prior copy, a toast is shown and the mask stays closed.
    /// </summary>
    void ShareClick()
    {
        if (!isCopyUrl)
        {
            UIViewSingleton<ToastManager>.Instance.Show("游戏下载链接尚未复制", TOAST_TYPE.landscape);
            return;
        }
        ShareMske.SetActive(true);
    }
    ShareSDK _shardSdk;
    /// <summary>
    /// Looks up the ShareSDK component on the GameObject named AppMain on first use and caches it.
    /// </summary>
    ShareSDK ShareSDK
    {
        get
        {
            if(_shardSdk==null)
            {
                _shardSdk = GameObject.Find("AppMain").GetComponent<ShareSDK>();
            }
            return _shardSdk;
        }
    }
    void weichatClick()
    {        
        ShareTool.Instance.InitShareSdk(ShareSDK, PlatformType.WeChat);
    }
    void weiMomentClick()
    {
        ShareTool.Instance.InitShareSdk(ShareSDK, PlatformType.WeChatMoments);
    }
    void MaskBtnClick()
    {
        ShareMske.SetActive(false);
    }
    /// <summary>
    /// Each message increments the counter and enables the next reward button in order. From the
    /// fourth message on, nothing changes.
    /// </summary>
    void ChangeGetBtn(ShowShareNum msg)
    {
        ShareNum++;
        if (ShareNum == 1)
        {
            SetBtnState(GetBtn1, true, btn_org);
        }
        else if (ShareNum == 2)
        {
            SetBtnState(GetBtn2, true, btn_org);
        }
        else if (ShareNum == 3)
        {
            SetBtnState(GetBtn3, true, btn_org);
        }
    }
    /// <summary>
    /// Award replies mark the reward for share count 1, 3 or 5 as claimed; a null message or any
    /// other count is ignored.
    /// </summary>
    void GetAwardShareNum(ShareActivityViewMsg msg)
    {
        if (msg == null) return;
        switch (msg.ShareNum)
        {
            case 1:
                SetBtnState(GetBtn1, false, btn_Get);
                break;
            case 3:
                SetBtnState(GetBtn2, false, btn_Get);
                break;
            case 5:
                SetBtnState(GetBtn3, false, btn_Get);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// The second argument is the share-count threshold of the reward (1, 3, 5), matching the cases
    /// in GetAwardShareNum.
    /// </summary>
    void GetBtn1Click()
    {
        KBEngine.Account.baseCall.Task.reqTaskAward(1,1);
    }
    void GetBtn2Click()
    {
        KBEngine.Account.baseCall.Task.reqTaskAward(1, 3);
    }
    void GetBtn3Click()
    {
        KBEngine.Account.baseCall.Task.reqTaskAward(1, 5);
    }
    /// <summary>
    /// Concatenates year, month and day without padding into a day key and compares it with the
    /// "time" PlayerPrefs entry. A match returns true; otherwise the new key is stored and false is
    /// returned, so only the first call on a new day returns false.
    /// </summary>
    private bool IsShareOnDay()
    {
        string newTime;//现在时间
        DateTime dt = new DateTime();
        dt = DateTime.Now;
        newTime = dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString();
        if (PlayerPrefs.GetString("time") == newTime)
        {
            return true;
        }
        else
        {
            PlayerPrefs.SetString("time", newTime);
            return false;
        }
    }
    void HideShareMask(HideShareMask msg)
    {
        ShareMske.SetActive(false);
    }
    /// <summary>
    /// Each listener added here has a matching removal in OnDisable; keep the two lists in step.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(CopyBtn, CopyClick);
        AddButtonListener(ShareBtn, ShareClick);
        AddButtonListener(GetBtn1, GetBtn1Click);
        AddButtonListener(GetBtn2, GetBtn2Click);
        AddButtonListener(GetBtn3, GetBtn3Click);
        AddButtonListener(MaskBtn, MaskBtnClick);
        AddButtonListener(weichatBtn, weichatClick);
        AddButtonListener(weiMomentBtn, weiMomentClick);
        AddListener<ShowShareNum>(ChangeGetBtn);
        AddListener<ShareActivityViewMsg>(GetAwardShareNum);
        AddListener<HideShareMask>(HideShareMask);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(CopyBtn, CopyClick);
        RemoveButtonListener(ShareBtn, ShareClick);
        RemoveButtonListener(GetBtn1, GetBtn1Click);
        RemoveButtonListener(GetBtn2, GetBtn2Click);
        RemoveButtonListener(GetBtn3, GetBtn3Click);
        RemoveButtonListener(MaskBtn, MaskBtnClick);
        RemoveButtonListener(weichatBtn, weichatClick);
        RemoveButtonListener(weiMomentBtn, weiMomentClick);
        RemoveListener<ShowShareNum>(ChangeGetBtn);
        RemoveListener<ShareActivityViewMsg>(GetAwardShareNum);
        RemoveListener<HideShareMask>(HideShareMask);
    }
}
