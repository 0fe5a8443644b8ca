/*
 * Announcement popup that places a clickable button over the first URL found in the notice text.
 * The text comes from the MICS/announcement resource in InitUi, or from a ShowTMPNoteViewMsg that
 * also sets the URL and an optional OK callback. SetCharIndex places the button from TestTextArea
 * character positions, and Update repeats this while scrolled away from the top.
 */
using CoreFramework;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TMPNoteVeiw : UIViewController
{
    public Button OkBtn;
    public Button BtnUrl;
    public Text announcementTxt;
    string Url;
    int ChareLeft;
    int ChareRight;
    Vector3 LeftPos;
    Vector3 RightPos;
    Vector3 BtnPos;
    float With;
    float Hight;
    Action onDone;
    ScrollRect _screct;
    string msgStr;
    /// <summary>
    /// Takes the ScrollRect three levels above the announcement text on first access and caches it.
    /// </summary>
    ScrollRect screct
    {
        get
        {
            if(_screct==null)
            {
                _screct = 
                    announcementTxt.transform.parent.parent.parent.GetComponent<ScrollRect>();
            }
            return _screct;
        }
    }
    protected override void Start()
    {
    }
    public override void InitUi()
    {
        TextAsset file = Resources.Load("MICS/announcement") as TextAsset;
        if (file != null)
        {
            announcementTxt.text = file.text;
        }
    }
    /// <summary>
    /// Runs the stored callback, scrolls back to the top for the next showing, then hides.
    /// </summary>
    void OKBtnClick()
    {        
        if (onDone != null)
            onDone();
        screct.verticalNormalizedPosition = 1;
        Hide();
    }
    void BtnUrlClick()
    {
        Utils.currentActivity.Call("OpenUrlWithBrowser", Url);
    }
    public void Show(ShowTMPNoteViewMsg msg)
    {
        if (msg != null)
        {
            if (!StringExtension.IsNullOrEmpty(msg.noticeStr))
            {
                announcementTxt.text = msg.noticeStr;
                Url = Utils.FindUrlInString(msg.noticeStr);
                SetCharIndex(msg.noticeStr);
            }
                
            // A message without a callback keeps the previous one.
            if (msg.onDone != null)
                onDone = msg.onDone;
        }
        base.Show();
    }
    void Update()
    {
        // While the scroll position is outside (0.999, 1.001], the link button is re-placed every
        // frame so it follows the text; at the top it stays put.
        if(!(screct.verticalNormalizedPosition > 0.999f && screct.verticalNormalizedPosition <= 1.001f))
        {
            if (Url != null)
            {
                SetCharIndex(announcementTxt.text);
            }
        }
    }
    void SetCharIndex(string str)
    {
        if (StringExtension.IsNullOrEmpty(Url))
            return;
        // The span starts one character before the URL: a URL of length 20 at index 10 gives
        // ChareLeft 9 and ChareRight 29.
        ChareLeft = str.IndexOf(Url)-1;
        ChareRight = ChareLeft + Url.Length;
        LeftPos = MonoSingleton<TestTextArea>.Instance.PrintPos(ChareLeft);
        RightPos = MonoSingleton<TestTextArea>.Instance.PrintPos(ChareRight);
        // The first PrintPos pair gives the width and the pair requested with true gives the
        // position. The button is centred on their midpoint, shifted 8 units left locally, and the
        // button and its first child both take the width.
        With = RightPos.x - LeftPos.x;
        LeftPos = MonoSingleton<TestTextArea>.Instance.PrintPos(ChareLeft, true);
        RightPos = MonoSingleton<TestTextArea>.Instance.PrintPos(ChareRight, true);
        BtnPos = new Vector3((LeftPos.x + RightPos.x) / 2,(LeftPos.y + RightPos.y)/2,0);
        RectTransform rtl = BtnUrl.GetComponent<RectTransform>();
        rtl.position = BtnPos;
        rtl.localPosition = new Vector3(rtl.localPosition.x - 8, rtl.localPosition.y, rtl.localPosition.z);
        rtl.sizeDelta = new Vector2(With, rtl.sizeDelta.y);
        RectTransform rtl1 = BtnUrl.transform.GetChild(0).GetComponent<RectTransform>();
        rtl1.sizeDelta = new Vector2(With, rtl1.sizeDelta.y);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(OkBtn, OKBtnClick);
        AddButtonListener(BtnUrl, BtnUrlClick);
        AddListener<ShowTMPNoteViewMsg>(Show);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(OkBtn, OKBtnClick);
        RemoveButtonListener(BtnUrl, BtnUrlClick);
        RemoveListener<ShowTMPNoteViewMsg>(Show);
    }
}
