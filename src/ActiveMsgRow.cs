/*
 * Drives one row of an interactive message: a shake-tree assist request (Show, UpdateShake,
 * isShake true) or a steal request (StoleShow, UpdateStole, isShake false). The Show methods
 * rebuild the detail text from the payload. With info.agreen 0 the buttons follow info.active; 2,
 * 3 and any other value each append their own bracketed suffix and hide the buttons. The Update
 * methods patch the existing text, adding or swapping suffixes without stacking them. Shake rows
 * also have a deadline, and a coroutine ticks a mm:ss countdown until server time passes it.
 * Accept and refuse send KBEngine Friends requests and mark the row inactive locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Active message row.
/// </summary>
public class ActiveMsgRow : UIViewController
{
    public PushMessage info;
    private long DBid;
    public Text dateTimeText;
    public Text detailText;
    public Text countdownText;
    public GameObject activeRoot;
    public Button acceptBtn;
    public Button refuseBtn;
    private ActiveMsgRowInfo activeInfo;
    public bool isShake;

    /// <summary>
    /// Raw timestamp behind the deadline, set only when deadLine is first read.
    /// </summary>
    private int timeSteam;
    private DateTime _deadLine;
    /// <summary>
    /// Loaded lazily: a backing value of DateTime.MinValue means it has not been read yet. The
    /// first read needs an ActiveMsgItem on the parent transform.
    /// </summary>
    private DateTime deadLine
    {
        get
        {
            if (_deadLine.Equals(DateTime.MinValue))
            {
                timeSteam = PushMessage.GetTimeInMsg(transform.parent.GetComponent<ActiveMsgItem>().info.payload);
                _deadLine = Utils.TimestampToDateTime(timeSteam);
            }
            return _deadLine;
        }
    }

    /// <summary>
    /// 更新摇树协助消息状态
    /// </summary>
    /// <param name="info"></param>
    /// <param name="_activeInfo"></param>
    /// <param name="dbid"></param>
    public void Show(PushMessage info, ActiveMsgRowInfo _activeInfo, long dbid)
    {
        // isShake true makes UpdateCountdown tick and routes both buttons to the shake-tree
        // requests.
        isShake = true;
        this.info = info;
        activeInfo = _activeInfo;

        DBid = dbid;

        string content = _activeInfo.payload;
        content = GameTool.DecorateMessage(content);
        detailText.text = content;
        // A serverTimeStamp of -1 skips the date; the detail text is resized and shifted by
        // DetailTextPos instead. The check reads _activeInfo, while the time shown comes from
        // info.
        if (_activeInfo.serverTimeStamp != -1)
            dateTimeText.text = Utils.TimestampToDateTime(info.serverTimeStamp).ToString("MM/dd HH:mm");
        else
            DetailTextPos();
        // A timed-out row is final: the suffix depends only on whether agreen is 3, and no
        // countdown starts.
        if (CheckTimeOut())
        {
            if (info.agreen == 3)
            {
                detailText.text = content + "(已摇树)";
                SetMessageInactive();
            }
            else
            {
                detailText.text = content + "(已过期)";
                SetMessageInactive();
            }

            return;
        }

        // Unity cannot run a coroutine on an inactive object, so an inactive row gets no countdown
        // here. ShowStart can start it later.
        if (info.active && gameObject.activeInHierarchy)
        {
            StartCoroutine(UpdateCountdown());
        }

        if (info.agreen == 0)
            activeRoot.SetActive(info.active);
        else if (info.agreen == 2)
        {
            detailText.text = content + "(已拒绝)";
            SetMessageInactive();
        }
        else if (info.agreen == 3)
        {
            detailText.text = content + "(已摇树)";
            SetMessageInactive();
        }
        else
        {
            detailText.text = content + "(已过期)";
            SetMessageInactive();
        }

    }

    /// <summary>
    /// Re-applies status to text already set by Show, so each branch checks for a suffix before
    /// appending it. Example: on timeout with agreen 3, text ending in the expired suffix has it
    /// replaced by the agreen-3 suffix, not added to.
    /// </summary>
    public void UpdateShake()
    {
        if (CheckTimeOut())
        {

            SetMessageInactive();
            if (info.agreen == 3)
            {
                if (!detailText.text.Contains("(已摇树)"))
                {
                    if (!detailText.text.Contains("(已过期)"))
                        detailText.text = detailText.text + "(已摇树)";
                    else
                        detailText.text = detailText.text.Replace("(已过期)", "(已摇树)");
                }
            }
            else
            {
                if (!detailText.text.Contains("(已过期)"))
                {
                    if (!detailText.text.Contains("(已拒绝)"))
                        detailText.text = detailText.text + "(已过期)";
                    else
                        detailText.text = detailText.text.Replace("(已拒绝)", "(已过期)");
                }
            }
            return;
        }

        if (info.agreen == 0)
            activeRoot.SetActive(info.active);
        else if (info.agreen == 2)
        {
            if (!detailText.text.Contains("(已拒绝)"))
                detailText.text = detailText.text + "(已拒绝)";
            SetMessageInactive();
        }
        else if (info.agreen == 3)
        {

            SetMessageInactive();
            if (!detailText.text.Contains("已过期"))
            {
                if (!detailText.text.Contains("(已摇树)"))
                    detailText.text = detailText.text + "(已摇树)";
            }
            else
            {
                detailText.text = detailText.text.Replace("(已过期)", "(已摇树)");
            }

        }
        else
        {
            if (!detailText.text.Contains("(已过期)"))
                detailText.text = detailText.text + "(已过期)";

            SetMessageInactive();
        }
    }

    /// <summary>
    /// Handler for StartCointMsg. It starts the countdown for an active row that has not timed out,
    /// or blanks the countdown once the deadline has passed. It reads deadLine even for steal rows,
    /// so the parent ActiveMsgItem must be present.
    /// </summary>
    public void ShowStart(StartCointMsg msg)
    {
        if (info.active && !CheckTimeOut())
            StartCoroutine(UpdateCountdown());
        else if (CheckTimeOut())
            countdownText.text = string.Empty;
    }

    /// <summary>
    /// 更新偷取蔬菜消息状态
    /// </summary>
    /// <param name="info"></param>
    /// <param name="_activeInfo"></param>
    /// <param name="dbid"></param>
    public void StoleShow(PushMessage info, ActiveMsgRowInfo _activeInfo, long dbid)
    {
        // isShake false leaves UpdateCountdown idling and routes clicks to the steal requests.
        isShake = false;
        this.info = info;
        Debuger.Log(info == null);
        activeInfo = _activeInfo;

        DBid = dbid;

        string content = _activeInfo.payload;
        content = GameTool.DecorateMessage(content);
        detailText.text = content;

        if (_activeInfo.serverTimeStamp != -1)
            dateTimeText.text = Utils.TimestampToDateTime(info.serverTimeStamp).ToString("MM/dd HH:mm");
        else
            DetailTextPos();

        // Steal rows have no deadline check. Status comes only from agreen, and the countdown text
        // is hidden below.
        if (info.agreen == 2)
        {
            SetMessageInactive();
            detailText.text = content + "(已拒绝)";
        }
        else if (info.agreen == 0)
            activeRoot.SetActive(info.active);
        else if (info.agreen == 3)
        {
            SetMessageInactive();
            detailText.text = content + "(已偷取)";
        }
        else
        {
            SetMessageInactive();
            detailText.text = content + "(已过期)";
        }

        countdownText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Patches the text like UpdateShake but with no timeout handling. An expired suffix is swapped
    /// for the agreen-3 suffix, so both never show together.
    /// </summary>
    public void UpdateStole()
    {
        if (info.agreen == 2)
        {
            SetMessageInactive();
            if (!detailText.text.Contains("(已拒绝)"))
                detailText.text = detailText.text + "(已拒绝)";
        }
        else if (info.agreen == 0)
            activeRoot.SetActive(info.active);
        else if (info.agreen == 3)
        {
            SetMessageInactive();
            if (!detailText.text.Contains("已过期"))
            {
                if (!detailText.text.Contains("(已偷取)"))
                    detailText.text = detailText.text + "(已偷取)";
            }
            else
            {
                detailText.text = detailText.text.Replace("(已过期)", "(已偷取)");
            }
        }
        else
        {
            SetMessageInactive();
            if (!detailText.text.Contains("(已过期)"))
                detailText.text = detailText.text + "(已过期)";
        }
    }

    /// <summary>
    /// Fixed size and position used when a row shows no date.
    /// </summary>
    public void DetailTextPos()
    {
        detailText.rectTransform.sizeDelta = new Vector2(787.46f, 66.7f);
        detailText.rectTransform.localPosition = new Vector3(-196f, 0);
    }

    /// <summary>
    /// Steal rows only yield once a frame. Shake rows refresh every 0.8 s and use only Minutes and
    /// Seconds of the span, so hours drop out: 1 h 2 min 5 s left shows 02:05. On timeout the loop
    /// hides the buttons, applies final status through UpdateShake and ends.
    /// </summary>
    private IEnumerator UpdateCountdown()
    {
        while (true)
        {
            if (!isShake)
            {
                yield return null;
            }
            else
            {
                TimeSpan span = deadLine - GameTimeManager.Instance.simServerTime;
                countdownText.text =
                    string.Format("{0:D2}:{1:D2}",
                        span.Minutes, span.Seconds);

                if (CheckTimeOut())
                {
                    SetMessageInactive();
                    UpdateShake();
                    yield break;
                }

                yield return Utils.Yield.GetYieldForSeconds(0.8f);

            }
        }
    }

    /// <summary>
    /// Strictly later than the deadline; a time equal to it still counts as not timed out.
    /// </summary>
    private bool CheckTimeOut()
    {
        return GameTimeManager.Instance.simServerTime > deadLine;
    }

    /// <summary>
    /// Clears active on the PushMessage object passed to Show, so later Show or Update calls see
    /// the row as inactive. The guard makes repeated calls no-ops.
    /// </summary>
    private void SetMessageInactive()
    {
        if (info.active)
        {
            info.active = false;
            activeRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the message in UICache, then branches on row kind. Shake rows send an agree
    /// confirmation with info.DBid and info.Id, hide the message view and ask to go to the farm for
    /// the dbid given to Show. Steal rows hide the view and ask the server whether the item can
    /// still be stolen, passing the local user's dbid and info.StealDbid.
    /// </summary>
    private void OnAcceptClick()
    {
        Debuger.Log("同意按钮" + isShake);
        activeRoot.SetActive(false);
        detailText.text = detailText.text + "(已过期)";

        UICache.pushinfo = info;
        if (isShake)
        {
            UICache.inFriendFarmToShaking = true;
            KBEngine.Account.baseCall.Friends.reqAcceptYaoShu((ulong)info.DBid, (ulong)info.Id, (int)PushMessageComfirmStatus.PUSHMESSAGE_COMFIRM_TYPE_AGREE);
            Debuger.Log("(ulong)info.DBid=" + (ulong)info.DBid + "(ulong)info.Id=" + (ulong)info.Id);
            
            TMessage.Notify<HideMessageView>(null);
            TMessage.Notify<GoToFriendFarmMsg>(new GoToFriendFarmMsg() { DBId = DBid });
        }
        else
        {
            Debuger.Log("偷者dbid=" + UserInfo.instance.dbid + "被偷者dbid="+info.StealDbid + "UUID="+info.Id);
            TMessage.Notify<HideMessageView>(null);
            KBEngine.Account.baseCall.Friends.reqCheckMessageCanSteal(UserInfo.instance.dbid, (ulong)info.StealDbid, (ulong)info.Id);//检查服务器是否有这条蔬菜可以偷
        }
    }

    /// <summary>
    /// Sends a reject confirmation through the call that matches the row kind, then marks the row
    /// inactive locally and shows a landscape toast.
    /// </summary>
    private void OnRefuseClick()
    {
        if (isShake)
            KBEngine.Account.baseCall.Friends.reqAcceptYaoShu((ulong)info.DBid, (ulong)info.Id, (int)PushMessageComfirmStatus.PUSHMESSAGE_COMFIRM_TYPE_REJECT);
        else
            KBEngine.Account.baseCall.Friends.reqAcceptSteal((ulong)info.DBid, (ulong)info.Id, (int)PushMessageComfirmStatus.PUSHMESSAGE_COMFIRM_TYPE_REJECT);
        SetMessageInactive();
        detailText.text = detailText.text + "(已拒绝)";
        ToastManager.Instance.Show("已拒绝好友邀请",TOAST_TYPE.landscape);
    }

    /// <summary>
    /// Listeners exist only while the row is enabled, so a hidden row gets no clicks or
    /// StartCointMsg.
    /// </summary>
    protected override void OnEnable()
    {
        AddButtonListener(acceptBtn, OnAcceptClick);
        AddButtonListener(refuseBtn, OnRefuseClick);
        this.AddListener<StartCointMsg>(ShowStart);
    }

    protected override void OnDisable()
    {
        RemoveButtonAllListeners(acceptBtn);
        RemoveButtonAllListeners(refuseBtn);
        this.RemoveListener<StartCointMsg>(ShowStart);
    }
}
