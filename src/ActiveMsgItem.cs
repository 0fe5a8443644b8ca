/*
 * Turns a push message into rows of UI under this object: a common row carrying the server
 * timestamp, then active rows for the rest of the text. UpdateView with the show type calls Show,
 * which picks a row width, trims a shake-tree suffix, cuts the payload into slices, balances curly
 * braces across slices and routes each slice through AppendRow or OnlyRow to CommonMsg or
 * ActiveMsg. Any other update type only forwards to the cached activeMsgRow, so a show update must
 * come first. The temp and ctrl fields carry state between these calls, so slices must be handled
 * in order.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class ActiveMsgItem : UIViewController {
    public PushMessage info;
    public int commonMsgLen = 32;
    /// <summary>
    /// Starts at 16; Show raises it to 32 for messages with a nonzero agreen, or for expired
    /// messages that are not stole type, and nothing here lowers it again.
    /// </summary>
    public int activeMsgLen = 16;
    public GameObject commonMsgRowPref;
    public GameObject activeMsgRowPref;
    public GameObject commMsgItem;
    ActiveMsgRowInfo activeInformation;
    public ActiveMsgRow activeMsgRow;
    long dbid;
    private bool isStoletree;
    public string temp;//暂时储存出现问题的字符串
    public string payload;//获取推送消息的内容
    /// <summary>
    /// One-shot flag for AppendRow: once the whole payload has been drawn in the fits-in-one-range
    /// case it turns false, and later calls on this item draw nothing.
    /// </summary>
    public bool ctrl = true;
    public ActiveMsgItem() {
    }
    private PushMessage msg;
    /// <summary>
    /// Shake messages are shown with isStoletree false and stole messages with true; other push
    /// types are ignored in both branches.
    /// </summary>
    public override void UpdateView(CoreFramework.Model Info, NotifyViewType type) {
        info = (PushMessage)Info;

        //首次更新数据
        if (type == NotifyViewType.show) {
            if (info.pushType == PushType.shake) {
                this.Show(info, false);
            } else if (info.pushType == PushType.stole) {
                this.Show(info, true);
            }
        } else {//每隔一秒更新时间显示
            if (info.pushType == PushType.shake) {
                updateItem(true);
            } else if (info.pushType == PushType.stole) {
                updateItem(false);
            }
        }

    }
    private void updateItem(bool isShake) {
        Debuger.Log("更新Row");
        if (isShake) {
            activeMsgRow.UpdateShake();
        } else {
            activeMsgRow.UpdateStole();
        }
    }

    /// <summary>
    /// 展示活动消息内容
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="isStoletree"></param>
    public void Show(PushMessage msg, bool isStoletree) {
        this.msg = msg;
        this.isStoletree = isStoletree;

        activeInformation = new ActiveMsgRowInfo(msg.serverTimeStamp, msg.payload);
        // Reads the info field rather than the msg argument, so info must already be set, as
        // UpdateView does, before Show is called directly.
        if (info.agreen != 0) {//红包等特俗活动消息栏变长
            this.activeMsgLen = 32;
            Debuger.Log("activeMsgLen=" + activeMsgLen);
        } else {
            if (!isStoletree)
                if (CheckTimeOut())//增加时间判断
                    activeMsgLen = 32;

        }

        // 长度判定根据是否可领 长度不同
        int displayLen = 16;
        if (msg.active == false) displayLen = commonMsgLen;
        else if (info.pushType == PushType.stole)
            displayLen = 17;
        else displayLen = activeMsgLen;

        dbid = info.DBid;
        Debuger.Log("dbid:=" + dbid);
        payload = activeInformation.payload;
        Debuger.Log("Pay Load:" + payload);
        Debuger.Log(payload.Length + "[is Active]");

        //判断是否是摇树推送过来的的消息
        if (payload.Contains("倒") && payload.Contains("[")) {
            var payLoads = payload.Split('倒');
            payload = payLoads[0];
        }

        // Example with displayLen 16 and a 40-character payload that is not stole: the first 16
        // characters form the first row, the loop takes the next 16, and the last 8 form the final
        // row. For stole messages the first row takes up to 30 characters, and an empty final
        // slice is still passed to AppendRow.
        if (payload.Length > displayLen) {
            string str1 = payload;
            string msgContent;//正常的文字描述部分
            if (isStoletree) {
                if (payload.Length > 30) {
                    msgContent = str1.Substring(0, 30);
                    str1 = str1.Substring(30);
                } else {
                    msgContent = str1;
                    str1 = string.Empty;
                }

            } else {

                msgContent = str1.Substring(0, displayLen);
                str1 = str1.Substring(displayLen);
            }
            AppendCurlyBraces(ref msgContent);
            AppendRow(msgContent, true);

            Debuger.Log("[ CommonMsgRow ]" + msgContent);
            while (str1.Length > displayLen) {
                msgContent = str1.Substring(0, displayLen);
                str1 = str1.Substring(displayLen);
                AppendCurlyBraces(ref msgContent);
                AppendRow(msgContent, false);
                Debuger.Log(str1);
            }
            AppendCurlyBraces(ref str1);
            AppendRow(str1, false);

            Debuger.Log(str1);
        } else {
            AppendCurlyBraces(ref payload);
            OnlyRow(payload);
        }
        Debuger.Log("[ ActiveMsgRow ]" + payload);

    }
    /// <summary>
    /// The range check uses the whole payload field, not rowStr: when its length lies between
    /// activeMsgLen and commonMsgLen inclusive, the first call puts the entire payload on the
    /// common row, clears the active row with -1 and an empty string, and every later slice is
    /// ignored. Otherwise the first slice goes to the common row with the timestamp, and later
    /// slices get -1 as their time.
    /// </summary>
    void AppendRow(string rowStr, bool isFirstRow = false) {
        if (payload.Length >= activeMsgLen && payload.Length <= commonMsgLen) {
            Debuger.Log("长度a");
            if (ctrl) {
                Debuger.Log("长度ab");
                CommonMsg(activeInformation.serverTimeStamp, payload);
                this.ActiveMsg(-1, string.Empty);
                ctrl = false;
            }
            return;
        } else {
            Debuger.Log("长度b");
            if (isFirstRow) {
                Debuger.Log("长度bc");
                this.CommonMsg(activeInformation.serverTimeStamp, rowStr);
            } else {
                Debuger.Log("长度bd");
                if (msg.active) {
                    this.ActiveMsg(-1, rowStr);
                    Debuger.Log("长度bdc");

                } else {
                    Debuger.Log("长度bdf");
                    this.CommonMsg(-1, rowStr);
                }
            }
        }

    }
    /// <summary>
    /// Single-row case: the whole text goes to one row with the real timestamp, an active row when
    /// msg.active is set and a common row otherwise.
    /// </summary>
    public void OnlyRow(string rowStr) {
        if (msg.active) {
            this.ActiveMsg(activeInformation.serverTimeStamp, rowStr);
        } else if (!msg.active) {
            this.CommonMsg(activeInformation.serverTimeStamp, rowStr);
        }
    }
    /// <summary>
    /// Reuses a child that already has a CommonMsgRow, taking the last such child if several exist,
    /// and instantiates the prefab only when none is found.
    /// </summary>
    public void CommonMsg(int time, string msgContent) {
        GameObject commonMsg = null;
        bool exist = false;
        for (var i = 0; i < this.transform.childCount; ++i) {
            if (this.transform.GetChild(i).GetComponent<CommonMsgRow>() != null) {
                exist = true;
                commonMsg = this.transform.GetChild(i).GetComponent<CommonMsgRow>().gameObject;
            }
        }
        if (!exist) {
            commonMsg = Instantiate(commonMsgRowPref);

        }
        SetTransformZero(commonMsg, this.gameObject);
        var item = commonMsg.GetComponent<CommonMsgRow>();
        item.Show(new CommonMsgRowInfo(time, msgContent), this.info);
        Debuger.Log("普通消息");
    }
    /// <summary>
    /// Finds or creates the active row the same way as CommonMsg and caches it in activeMsgRow for
    /// the per-second updates. Stole messages pass info.StealDbid, others the dbid that Show took
    /// from info.DBid.
    /// </summary>
    public void ActiveMsg(int time, string msgContent) {
        GameObject activeMsg = null;
        bool exist = false;
        for (var i = 0; i < this.transform.childCount; ++i) {
            if (this.transform.GetChild(i).GetComponent<ActiveMsgRow>() != null) {
                exist = true;
                activeMsg = this.transform.GetChild(i).GetComponent<ActiveMsgRow>().gameObject;
            }
        }
        if (!exist) {
            activeMsg = Instantiate(activeMsgRowPref);
        }
        SetTransformZero(activeMsg, this.gameObject);
        activeMsgRow = activeMsg.GetComponent<ActiveMsgRow>();
        Debuger.Log(msg.active + "ffffffff");
        if (isStoletree) {

            activeMsgRow.StoleShow(msg, new ActiveMsgRowInfo(time, msgContent), info.StealDbid);
            Debuger.Log("偷树的消息11dbid" + dbid);
        } else {
            Debuger.Log("[ ROW STR ]" + msgContent);
            activeMsgRow.Show(msg, new ActiveMsgRowInfo(time, msgContent), dbid);
            Debuger.Log("[ 账号信息 : ]" + dbid);
        }


    }

    /// <summary>
    /// 摇钱树报价截至时间
    /// </summary>
    DateTime _deadLine;
    int timeSteam;
    /// <summary>
    /// Parsed from info.payload on first access, with DateTime.MinValue as the unset marker, then
    /// cached for the life of this item even if info changes.
    /// </summary>
    DateTime deadLine {
        get {
            if (_deadLine.Equals(DateTime.MinValue)) {

                timeSteam = PushMessage.GetTimeInMsg(info.payload);
                Debuger.Log("摇树时间戳：" + timeSteam + "info.payload" + info.payload);

                _deadLine = Utils.TimestampToDateTime(timeSteam);
            }
            return _deadLine;
        }
    }
    private bool CheckTimeOut() {
        Debuger.LogFormat("now:{0} deadline:{1}",

            MonoSingleton<GameTimeManager>.Instance.simServerTime,
            deadLine);
        // Timed out only when the simulated server time is strictly later than the deadline.
        return MonoSingleton<GameTimeManager>.Instance.simServerTime > deadLine;

    }
    /// <summary>
    /// 判断成对的"{""}"是否有多余的
    /// </summary>
    public void AppendCurlyBraces(ref string str) {
        string str1 = null;
        string str2 = "}";
        string str3 = "{";
        int leftCount = 0;
        int rightCount = 0;
        Regex reg = new Regex("{");
        var matches = reg.Matches(str);
        foreach (Match match in matches) {
            leftCount++; //统计"{"的个数
        }
        Debuger.Log("[ leftCount:  ]" + leftCount);
        reg = new Regex("}");
        matches = reg.Matches(str);
        foreach (Match match in matches) {
            rightCount++;//统计"}"的个数
        }
        Debuger.Log("[ rightCount:  ]" + rightCount);

        if (rightCount < leftCount) {//右边的少 在结尾添加
            temp = str.Substring(str.Length - 1, 1);
            str1 = str.Substring(0, str.Length - 1);
            str1 += str2;
        }
        Debuger.Log("[ Temp ]" + temp);
        if (leftCount == 0 && rightCount == 0 && !string.IsNullOrEmpty(temp)) {
            str1 = str3 + temp + str + str2;
            temp = null;
        }

        if (leftCount < rightCount) {//左边的少 在头部添加
            str1 = str3 + temp + str;
            temp = null;
        }
        if (str1 != null)
            str = str1;
        Debuger.Log("[ STR ]" + str);
    }
}
