/*
 * Estimates the server's current time from the offset between the last server timestamp and the
 * local clock. It broadcasts that estimate every second and every tenth of a second. A
 * GetServerTimeMsg sets the offset and restarts both broadcasts. The daily checks compare today's
 * refresh hour with a per-key PlayerPrefs timestamp, using the server estimate when logged in and
 * the local clock otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using CoreFramework;

[Serializable]
public class GameTimeManager : MonoSingleton<GameTimeManager>
{
    public System.TimeSpan lastSyncOffsetTimeSpan;    //本地时间 到代表服务器的简拟时间 的时间间距（对应一个本地时间，通过TimeSpan运算得到一个服务器简拟时间）

    /// <summary>
    /// 每日刷新的小时。
    /// 执行流程：刷新每日登陆，都会先检查是不是第一次刷新，如果是则dump，否则不dump
    /// </summary>
    private int DailyRefreshTime;

    public DateTime lastSyncServerTime = DateTime.MinValue;        //同步到的服务器时间点（本地时间，由网络事件回传，但已换算成本地时间）

    public Text harvestTxt;
    /// <summary>
    ///   在不连网的情况下，这个时间可能会有偏差
    /// </summary>
    public System.DateTime simServerTime { get { return System.DateTime.Now + lastSyncOffsetTimeSpan; } } //猜测一个服务器当前时间，只是猜测

    /// <summary>
    /// The estimated server time, converted to a timestamp.
    /// </summary>
    public int simServerTimeStamp {
        get {
            return Utils.DateTimeToTimestamp(simServerTime);
        }
    }
	void OnEnable ()
	{
        TMessage.AddListener<GetServerTimeMsg>(OnGetServTimeMsg);
	}
	void OnDisable ()
	{
        TMessage.RemoveListener<GetServerTimeMsg>(OnGetServTimeMsg);
	}
    private void OnGetServTimeMsg(GetServerTimeMsg msg)
    {
        DateTime lastDateTime = Utils.TimestampToDateTime(msg.iValue);
        lastSyncServerTime = lastDateTime;
        // The offset is server minus local. For example, a server time of 12:00:05 received at
        // local 12:00:00 gives +5 s, so simServerTime runs 5 s ahead of the local clock until the
        // next sync.
        lastSyncOffsetTimeSpan = lastDateTime.Subtract(DateTime.Now);
        // Stopping first keeps repeated syncs from stacking extra broadcast loops.
        StopAllCoroutines();
        StartCoroutine(PushSimServerTimePerSec());
        StartCoroutine(PushSimServerTimePrecisely());

    }
    private IEnumerator PushSimServerTimePerSec()
    {
        while (true)
        {
            TMessage.Notify(new SimServerTimePerSecMsg { iValue = Utils.DateTimeToTimestamp(simServerTime) });
            yield return new WaitForSeconds(1f);
        }
    }
    private IEnumerator PushSimServerTimePrecisely()
    {
        while (true)
        {
            TMessage.Notify(new SimServerTimePreciselyMsg { iValue = Utils.DateTimeToTimestamp(simServerTime) });
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// 检查今天这个功能是不是第一次使用。
    /// sth:得到所关心的字符串的键，如Daily这样字符串
    /// </summary>
    /// <param name="sth"></param>
    /// <returns></returns>
    public bool CheckIfFirstDoSthToday(string sth)
    {
        // DailyRefreshTime is never assigned, so this is today at hour 0.
        DateTime todayRefreshTime = GetTodaysRefreshDateTime(DailyRefreshTime);

        DateTime lastDateTime = System.DateTime.MinValue;
        bool ifFirstToday = false;

        // The result is true only when now is past today's refresh time and the key's stored stamp
        // is earlier than it. A missing key reads as 0.
        bool isTimeout = CheckIfNowTimeout(todayRefreshTime);
        if (isTimeout)
        {
            lastDateTime = Utils.TimestampToDateTime(PlayerPrefs.GetInt(sth, 0));

            if (lastDateTime < todayRefreshTime)
            {
                ifFirstToday = true;
            }
        }

        Debuger.LogFormat("todayRefreshTime:{0}    CheckIfTimeoutNow:{1}    lastDateTime:{2}   ifFirstDoToday:{3}",
            todayRefreshTime.ToString(), CheckIfNowTimeout(todayRefreshTime), lastDateTime.ToString(), ifFirstToday.ToString());

        //更新时间
        int timeStamp = (GameService.state.isLogin) ? simServerTimeStamp : Utils.DateTimeToTimestamp(System.DateTime.Now);	//从服务器得来时间，上面一步判断，再更新下次判断的时机
        // The stamp is written on every call, whatever the result. Example: refresh 00:00, stored
        // stamp yesterday 22:00, now 09:00 gives true; 09:00 is then stored, and the next call
        // that day gives false.
        PlayerPrefs.SetInt(sth, timeStamp);

        return ifFirstToday;
    }

    /// <summary>
    /// 判断现在是否已经超过了目标时间
    /// </summary>
    /// <param name="targetDateTime"></param>
    /// <returns></returns>
    public bool CheckIfNowTimeout(System.DateTime targetDateTime)
    {
        // When logged in, the server estimate must be at least one second past the target.
        // Offline, the local clock only has to reach it.
        return GameService.state.isLogin ? (simServerTime >= targetDateTime.AddSeconds(1)) : (System.DateTime.Now >= targetDateTime);
    }

    public bool CheckIfNowTimeout(int targetTimeStamp)
    {
        return CheckIfNowTimeout(Utils.TimestampToDateTime(targetTimeStamp));
    }

    /// <summary>
    /// 得到今天的日常刷新时间。一般用的时候，都是用来和上次时间做比较的
    /// </summary>
    /// <param name="hour"></param>
    /// <returns></returns>
    private System.DateTime GetTodaysRefreshDateTime(int hour)
    {
        // Uses the local date, not the server estimate.
        System.DateTime time = System.DateTime.Now;
        Debuger.Log(time);
        int year = time.Year;
        int month = time.Month;
        int day = time.Day;
        return new System.DateTime(year, month, day, hour, 0, 0);
    }

    #region SimServerTime

    public System.DateTime GetTargetTime(TimeSpan timespan)
    {
		// Estimated server time plus timespan.
		return simServerTime + timespan;
    }

    public int GetTargetTimeStamp(TimeSpan timespan)
    {
        return Utils.DateTimeToTimestamp(GetTargetTime(timespan));
    }
    
    #endregion


}
