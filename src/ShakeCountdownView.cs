/*
 * Shows a countdown to UICache.timeSpan, measured against the simulated server timestamp, plus a
 * count read from UICache.ShakeCountNum. ShowShakeCountdownMsg clears the pending-show flag and
 * hides the view at once if the time is already past. Otherwise it restarts both update loops and
 * shows the view. The countdown loop hides the view when the remaining time reaches zero, and
 * HideShakeCountdownMsg hides it on demand.
 */
using CoreFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 打坐倒计时显示 默认显示
/// </summary>
public class ShakeCountdownView : UIViewController
{
    #region public
    public int agreedFriends;
    #endregion


    #region private
    string timeNewSpan;
    float progress;

    public Text countdownText;
    public Text shakeCount;
    #endregion

    #region private property
    /// <summary>
    /// Remaining seconds: the countdown multiplies this by 10,000,000 ticks, which is one second in
    /// TimeSpan.
    /// </summary>
    long remainSec
    {
        get
        {
            return UICache.timeSpan - GameTimeManager.Instance.simServerTimeStamp;
        }
    }
    #endregion


    public void Show(ShowShakeCountdownMsg msg)
    {
        UICache.toShowShakeCountdownView = false;
        // Only a negative value hides here; exactly zero proceeds, and the countdown loop hides on
        // its first pass.
        if (remainSec < 0)
        {
            Hide();
            return;
        }

        // Stops earlier loops so repeated show messages do not stack them.
        StopAllCoroutines();
        StartCoroutine("UpdateCountdown");
        StartCoroutine(UpdateShakeCount());

        //设置为显示
        Show();
    }

    IEnumerator CheckTimeout()
    {
        while (true)
        {
            if (remainSec <= 0)
            {
                //超时
            }

            yield return Utils.Yield.GetYieldForSeconds(0.3f);
        }
    }

    IEnumerator UpdateCountdown()
    {
        while (true)
        {
            long spanSeconds = remainSec;
            if (remainSec <= 0)
            {
                Hide();
                yield break;
            }
            else//暂时不考虑误差
            {
                // 125 seconds becomes a TimeSpan of 2 minutes 5 seconds, shown as "02:05". Only
                // the Minutes and Seconds parts are shown, so 3725 seconds also shows "02:05".
                spanSeconds *= 10000000L;
            }

            System.TimeSpan ts = new System.TimeSpan(spanSeconds);
            countdownText.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);//暂时不考虑误差
            yield return Utils.Yield.GetYieldForSeconds(0.8f);
        }
    }
    void getTime()
    {
        GameTool.GetRemainTimeAndProgress(GameTimeManager.Instance.simServerTimeStamp, (int)UICache.timeSpan, 10,
            out timeNewSpan, out progress);
    }

    IEnumerator UpdateShakeCount()
    {
        while (true)
        {
            // This local hides the public field of the same name, which stays unchanged.
            int agreedFriends = 0;
            agreedFriends = UICache.ShakeCountNum;
            Debuger.Log("ShakeCountFriendModel=0");
            shakeCount.text = agreedFriends.ToString();
            // Above 1 shows white; 0 or 1 shows red. The count refreshes every 5 seconds.
            shakeCount.color = agreedFriends > 1 ? Color.white : Color.red;

            yield return Utils.Yield.GetYieldForSeconds(5);
        }
    }


    private void Hide(HideShakeCountdownMsg msg)
    {
        Hide();
    }

    #region 监听消息，发送消息
    protected override void OnEnable()
    {
        this.AddListener<ShowShakeCountdownMsg>(Show);
        this.AddListener<HideShakeCountdownMsg>(Hide);
    }
    //注销消息
    protected override void OnDisable()
    {
        this.RemoveListener<ShowShakeCountdownMsg>(Show);
        this.RemoveListener<HideShakeCountdownMsg>(Hide);
    }
    #endregion
}
