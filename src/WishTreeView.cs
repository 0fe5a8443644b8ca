/*
 * Runs a daily wish-tree lottery panel. Slot models are ordered randomly once per day. The day
 * stamp and the index of the lit slot are kept in PlayerPrefs under keys that include the user's
 * dbid, and each model is bound to the WishTreeController at the same index. A start button sends
 * a task award request. When the award info message arrives, GetAccelerated works out how many
 * steps the light must travel and a decelerating step timing, and GetAward then moves the light
 * slot by slot before asking for the award view. isAwarding refuses new starts and closing while a
 * draw runs.
 */
using CoreFramework;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WishTreeView : UIViewControllerWithCloseBtn
{
    /// <summary>
    /// 免费开始
    /// </summary>
    public Button BtnFreeStart;
    /// <summary>
    /// 高级开始
    /// </summary>
    public Button BtnPayStart;
    public Text eNum;
    public Text AwardNum;
    public Text consumeTxt;
    /// <summary>
    /// In the motion formulas below, v0 is the starting speed in slots per second and t is the
    /// total duration in seconds.
    /// </summary>
    private float v0 = 5f;
    private float t = 10f;
    public List<WishTreeController> wishTreeControls;
    private List<WishTreeModel> wishTreeModels;

    /// <summary>
    /// s is the number of slots the light travels, and a is the constant acceleration that makes s
    /// = v0·t + a·t²/2 hold over t seconds.
    /// </summary>
    private float s;
    private float a;
    private bool isAwarding;//控制在许愿时，无法退出
    public override void InitUi()
    {
        for (int i = 0; i < GameService.data.wishTreeInfoList.Count; i++)
        {
            WishTreeModel wishTreeModel = new WishTreeModel();
            wishTreeModel.InitModel(GameService.data.wishTreeInfoList[i]);
        }
        //每天一次随机，之后存储随机数，不再次打乱
        if (PlayerPrefs.GetInt("wish1Time" + UserInfo.instance.dbid, 1) != Utils.getNightTimeSape(0))
        {
            // On a new day, when the stored stamp differs from Utils.getNightTimeSape(0), the
            // models are reshuffled, the stamp is stored and the lit index is reset to 0. The
            // default of 1 makes a missing stamp count as a new day.
            wishTreeModels = WishTreeModel.RandSortModel();
            PlayerPrefs.SetInt("wish1Time" + UserInfo.instance.dbid, Utils.getNightTimeSape(0));
            //重置Id
            PlayerPrefs.SetInt("wishId" + UserInfo.instance.dbid, 0);
        }
        else
        {
            // On the same day, the order is rebuilt from the JSON stored under the wishIds key.
            string value = PlayerPrefs.GetString("wishIds" + UserInfo.instance.dbid);
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(value);
            wishTreeModels = WishTreeModel.GetSortModel(jsonData);
        }
        for (int i = 0; i < wishTreeModels.Count; i++)
        {
            Debuger.LogFormat("wishTreeModels.id={0}", wishTreeModels[i].id);
            // Only the slot at the stored index starts lit.
            if (PlayerPrefs.GetInt("wishId" + UserInfo.instance.dbid) == i)
            {
                Debuger.Log("wishStartId=" + i);
                wishTreeModels[i].isLight = true;
            }
            // wishTreeControls needs at least as many entries as there are models, because they
            // are matched by index.
            wishTreeControls[i].BindModel(wishTreeModels[i]);
            wishTreeModels[i].NotifyChange(NotifyViewType.show);
        }

        consumeTxt.text = GameService.data.peizhiResList.Find(x => x.Name == "许愿树E币消耗").GetValue;
    }

    public void Show(ShowWishTreeViewMsg msg)
    {
        if (PlayerPrefs.GetInt("wish1Time" + UserInfo.instance.dbid, 1) != Utils.getNightTimeSape(0))
        {
            wishTreeModels = WishTreeModel.RandSortModel();
            PlayerPrefs.SetInt("wish1Time" + UserInfo.instance.dbid, Utils.getNightTimeSape(0));
            //重置Id
            PlayerPrefs.SetInt("wishId" + UserInfo.instance.dbid, 0);
            for (int i = 0; i < wishTreeModels.Count; i++)
            {
                Debuger.LogFormat("wishTreeModels.id={0}", wishTreeModels[i].id);
                // Every slot is unlit first, so after a reshuffle only index 0 is lit.
                wishTreeModels[i].isLight = false;
                if (PlayerPrefs.GetInt("wishId" + UserInfo.instance.dbid) == i)
                {
                    Debuger.Log("wishStartId=" + i);
                    wishTreeModels[i].isLight = true;
                }
                wishTreeControls[i].BindModel(wishTreeModels[i]);
                wishTreeModels[i].NotifyChange(NotifyViewType.show);
            }
        }

        base.Show();
        // In Unity UI, moving the panel to first sibling draws it beneath its siblings.
        transform.SetAsFirstSibling();
        eNum.text = UserInfo.instance.eCoins.ToString();
        AwardNum.text = WishTreeModel.payLottoNum.ToString();

        // A balance of zero shows in red.
        if (UserInfo.instance.eCoins == 0)
        {
            eNum.color = Color.red;
        }
        else
        {
            eNum.color = Color.white;
        }

        SetAwardNumInfo(null);
    }

    private void GetAwardInfo(GetTaskAwardInfoMsg msg)
    {
        GetAccelerated(WishTreeModel.AwardId);
    }

    private void SetAwardNumInfo(SetAwardNumInfoMsg msg)
    {
        // Free draws take priority, so the free button is shown and the paid count is hidden.
        // Otherwise the paid button and the remaining count are shown, even when none are left,
        // and BtnPayStartClick then reports that none remain.
        if (WishTreeModel.FreeLottoNum > 0)
        {
            BtnFreeStart.gameObject.SetActive(true);
            BtnPayStart.gameObject.SetActive(false);
            AwardNum.transform.parent.SetActive(false);
        }
        else if (WishTreeModel.payLottoNum > 0)
        {
            BtnFreeStart.gameObject.SetActive(false);
            BtnPayStart.gameObject.SetActive(true);
            AwardNum.transform.parent.SetActive(true);
        }
        else
        {
            BtnFreeStart.gameObject.SetActive(false);
            BtnPayStart.gameObject.SetActive(true);
            AwardNum.transform.parent.SetActive(true);
        }
    }

    /// <summary>
    /// 获取奖励
    /// </summary>
    private void GetAccelerated(int index)
    {
        // Example: with lastIdIndex 3 and the awarded slot at index 7, s = 12 + 4 = 16. With
        // lastIdIndex 7 and the slot at 3, s = 24 − 4 = 20. The light therefore makes one lap plus
        // the forward distance, 12 to 23 steps in total.
        int IdIndex = wishTreeModels.FindIndex(x => x.id == index);
        int lastIdIndex = PlayerPrefs.GetInt("wishId" + UserInfo.instance.dbid);
        Debuger.Log("IdIndex=" + IdIndex + "lastIdIndex=" + lastIdIndex);
        if (IdIndex >= lastIdIndex)
        {
            s = 12 + IdIndex - lastIdIndex;
        }
        else
        {
            s = 24 - (lastIdIndex - IdIndex);
        }
        // With v0 = 5, t = 10 and s = 16, a = (32 − 100) / 100 = −0.68, so the light slows down.
        a = (2 * s - 2 * v0 * t) / (t * t);
        Debuger.LogFormat("s={0},a={1}", s, a);
        // The new index is saved before the animation, so the next draw starts from this slot.
        PlayerPrefs.SetInt("wishId" + UserInfo.instance.dbid, IdIndex);
        StartCoroutine(GetAward(lastIdIndex));
    }

    /// <summary>
    /// 计算开始发光的时间间隔
    /// </summary>
    /// <param name="m">根据位置往前一个位置时间</param>
    /// <returns></returns>
    private float GetTimeOfS(int m)
    {
        // t0 is the positive root of a·t² + 2·v0·t = m. The value returned is the gap between the
        // roots for m and m − 1, which is the wait before step m. For m = 1 with a = −0.68, √97.28
        // ≈ 9.863, so t0 ≈ (−10 + 9.863) / −1.36 ≈ 0.10 s.
        float t0 = (-2 * v0 + Mathf.Sqrt(4 * v0 * v0 + 4 * a * m)) / (2 * a);
        Debuger.Log("t0=" + t0);
        if (m == 1)
        {
            float t2 = (-2 * v0 + Mathf.Sqrt(4 * v0 * v0 + 4 * a * 1)) / (2 * a);
            Debuger.Log("t2=" + t2);
            return t2;
        }
        // Over the last six steps an extra 0.6 − (s − m) / 10 seconds is added. That is 0 when s −
        // m is 6, 0.1 when it is 5 and 0.6 at the final step, which stretches out the finish.
        if (s - m <= 6)
        {
            float t3 = t0 - (-2 * v0 + Mathf.Sqrt(4 * v0 * v0 + 4 * a * (m - 1))) / (2 * a) + (0.6f - (s - m) / 10f);
            Debuger.Log("t3=" + t3);
            return t3;
        }
        else
        {
            float t3 = t0 - (-2 * v0 + Mathf.Sqrt(4 * v0 * v0 + 4 * a * (m - 1))) / (2 * a);
            Debuger.Log("t3=" + t3);
            return t3;
        }
    }

    /// <summary>
    /// 闪烁并奖励领取
    /// </summary>
    /// <param name="Startid">这个是启用也是终止</param>
    /// <returns></returns>
    private IEnumerator GetAward(int Startid)
    {
        // dis is an absolute step counter. dis − Startid is the 1-based step number passed to
        // GetTimeOfS, and % 12 wraps it onto the twelve slots.
        int dis = Startid + 1;
        isAwarding = true;
        Debuger.Log("Startid=" + Startid);
        while (true)
        {
            yield return new WaitForSeconds(GetTimeOfS(dis - Startid));
            wishTreeModels[(dis - 1) % 12].isLight = false;
            wishTreeModels[(dis - 1) % 12].NotifyChange(NotifyViewType.update);
            wishTreeModels[dis % 12].isLight = true;
            wishTreeModels[dis % 12].NotifyChange(NotifyViewType.update);
            dis++;
            // After s steps the light sits on (Startid + s) % 12, which the s formula makes the
            // awarded slot. For example, Startid 3 and s 16 give 19 % 12 = 7.
            if ((dis - Startid) > s)
            {
                wishTreeModels[(dis - 1) % 12].isScal = true;
                wishTreeModels[(dis - 1) % 12].NotifyChange(NotifyViewType.update);

                Debuger.Log("itemid=" + WishTreeModel.aWARD_INFOs[0].ItemType + "num=" + WishTreeModel.aWARD_INFOs[0].ItemNum);
                yield return new WaitForSeconds(1f);
                CoreFramework.TMessage.Notify(new ShowAwardViewMsg() { ActivictType = 3 }, true);
                // isAwarding is cleared only after the award view has been requested, one second
                // after the light stops.
                isAwarding = false;
                break;
            }
        }
    }

    public override void Hide()
    {
        // Closing is refused while a draw is in progress, and a toast is shown instead.
        if (isAwarding)
        {
            UIViewSingleton<ToastManager>.Instance.Show("许愿过程无法退出", TOAST_TYPE.landscape);
            return;
        }
        base.Hide();
    }

    private void UpdatePanel(HideAwardViewMsg msg)
    {
        if (UserInfo.instance.eCoins == 0)
        {
            eNum.color = Color.red;
        }
        else
        {
            eNum.color = Color.white;
        }
        AwardNum.text = WishTreeModel.payLottoNum.ToString();
        // s is non-zero only after a draw. The awarded slot's scale flag is cleared and s is
        // reset, so closing the award view again does not repeat this.
        if (s != 0)
        {
            int terid = wishTreeModels.FindIndex(x => x.id == WishTreeModel.AwardId);
            wishTreeModels[terid].isScal = false;
            wishTreeModels[terid].NotifyChange(NotifyViewType.update);
            s = 0;
        }
    }

    /// <summary>
    /// 免费开始按钮
    /// </summary>
    private void BtnFreeStartClick()
    {
        if (isAwarding)
        {
            UIViewSingleton<ToastManager>.Instance.Show("已经在许愿", TOAST_TYPE.landscape);
            return;
        }
        Debuger.Log("BtnFreeStartClickFreeLottoNum=" + WishTreeModel.FreeLottoNum);
        KBEngine.Account.baseCall.Task.reqTaskAward((uint)TASK_TYPE.WISH, 0);
        // The free path sets isAwarding right after sending the request, so a second tap is
        // refused. The paid path gets the flag once GetAward starts.
        isAwarding = true;
    }
    /// <summary>
    /// 付费开始按钮
    /// </summary>
    private void BtnPayStartClick()
    {
        if (isAwarding)
        {
            UIViewSingleton<ToastManager>.Instance.Show("正在许愿", TOAST_TYPE.landscape);
            return;
        }
        Debuger.Log("BtnpayStartClickpayLottoNum=" + WishTreeModel.payLottoNum);

        if (WishTreeModel.payLottoNum > 0)
        {
            // int.Parse throws a FormatException if the configured cost is not an integer.
            int prize = int.Parse(GameService.data.peizhiResList.Find(x => x.Name == "许愿树E币消耗").GetValue);
            if (UserInfo.instance.eCoins >= prize)
            {

                // The award request is sent only when the player confirms, and cancelling does
                // nothing.
                MonoSingleton<PromptManager>.Instance.Show(string.Format("确定消费<color=#FF4B14>{0}个e币</color> 许愿一次吗?", prize), () =>
                {
                    //发送消息想服务器要Award
                    KBEngine.Account.baseCall.Task.reqTaskAward((uint)TASK_TYPE.WISH, 0);
                }, () => { });
            }
            else
            {
                UIViewSingleton<ToastManager>.Instance.Show("E币不足，无法许愿", TOAST_TYPE.landscape);
            }
        }
        else
        {
            UIViewSingleton<ToastManager>.Instance.Show("今日许愿次数已用完", TOAST_TYPE.landscape);
        }

    }

    #region
    protected override void OnEnable()
    {
        base.OnEnable();
        // Each listener added here has a matching removal in OnDisable, so a disabled panel does
        // not react to button clicks or messages.
        AddButtonListener(BtnFreeStart, BtnFreeStartClick);
        AddButtonListener(BtnPayStart, BtnPayStartClick);
        this.AddListener<ShowWishTreeViewMsg>(Show);
        this.AddListener<GetTaskAwardInfoMsg>(GetAwardInfo);
        this.AddListener<SetAwardNumInfoMsg>(SetAwardNumInfo);
        this.AddListener<HideAwardViewMsg>(UpdatePanel);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(BtnFreeStart, BtnFreeStartClick);
        RemoveButtonListener(BtnPayStart, BtnPayStartClick);
        this.RemoveListener<ShowWishTreeViewMsg>(Show);
        this.RemoveListener<GetTaskAwardInfoMsg>(GetAwardInfo);
        this.RemoveListener<SetAwardNumInfoMsg>(SetAwardNumInfo);
        this.RemoveListener<HideAwardViewMsg>(UpdatePanel);
    }
    #endregion
}
