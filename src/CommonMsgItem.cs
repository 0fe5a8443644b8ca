/*
 * Turns a push message into one or more display rows. The payload is cut into fixed-width chunks,
 * each chunk becomes a CommonMsgRow under this object, and only the first row carries the
 * timestamp. Chunks overlap by two characters. AppendCurlyBraces rebalances braces across chunk
 * boundaries, using the temp field as carry-over state between calls, so chunks must be processed
 * in order on the same instance. UpdateView must run first, because Show and AppendRow read info.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;


/// <summary>
/// Pairs a server timestamp with text; a timestamp of -1 marks a continuation row that shows no
/// date.
/// </summary>
[Serializable]
public class CommonMsgRowInfo
{
    public int serverTimeStamp;
    public string payload;

    public CommonMsgRowInfo(int timeStamp, string payload)
    {
        serverTimeStamp = timeStamp;
        this.payload = payload;
    }
}

public class CommonMsgItem : UIViewController
{
    public CommonMsgRowInfo logInfo;
    public GameObject commonMsgRowPref;//显示每项log的Prefab(预制物：执行GameObject.Instantiate()就是你要的新物品)
    public string temp;//记录每个item的最后一个}，再下一个item开始阶段判断用的
    public PushMessage info;

    private bool num = true;

    /// <summary>
    /// Only afterInit builds rows; any other notify type just replaces info.
    /// </summary>
    public override void UpdateView(Model Info, NotifyViewType type)
    {
        info = (PushMessage)Info;
        if (type == NotifyViewType.afterInit)
        {
            Show(new CommonMsgRowInfo(info.serverTimeStamp, info.payload));
        }
    }

    public void Show(CommonMsgRowInfo logInfo)
    {
  
        this.logInfo = logInfo;
        // Chunks are 30 characters wide, or 28 for guardian pushes.
        int decode=30;
        if(info.pushType==PushType.guardian){
            decode = 28;
        }
        string payload = logInfo.payload;
    
        Debuger.Log("CommonMsgItem  payload:"+payload);
        if (payload.Length > decode)
        {
            string left = payload;
            string result = left.Substring(0, decode); //用来显示单项的内容
            // The remainder restarts two characters before the cut. With width 30, a 70-character
            // payload yields chunks 0–29 and 28–57, then a final remainder starting at 56.
            left = left.Substring(decode - 2);//剩余的内容

           AppendCurlyBraces(ref result);

            AppendRow(result, true);//第一行显示时间
            Debuger.Log("[ CommonMsgRow ]" + result);
            //判断left是否还有超过decode的
            while (left.Length > decode)
            {
                result = left.Substring(0, decode);
                left = left.Substring(decode - 2);
                AppendCurlyBraces(ref result);

                AppendRow(result);
                Debuger.Log(left);
            }
            AppendCurlyBraces(ref left);
            AppendRow(left);
            Debuger.Log(left);
        }
        else
        {
            AppendRow(payload, true);//如果长度没有decode，直接在第一行显示log
        }

    }
    /// <param name="rowStr">Row string.</param>
    /// <param name="isFirstRow">If set to <c>true</c> is first row.</param>
    private void AppendRow(string rowStr, bool isFirstRow = false)
    {
        if(info.pushType ==PushType.guardian)
        {
            Debuger.Log( "Instantiate+guardian="+info.Id);
        }
        GameObject commonMsgRow = GameObject.Instantiate(commonMsgRowPref) as GameObject;
        SetTransformZero(commonMsgRow, this.gameObject);
        CommonMsgRow msgRow = commonMsgRow.GetComponent<CommonMsgRow>();
        
        if (isFirstRow)
        {
            msgRow.Show(new CommonMsgRowInfo(logInfo.serverTimeStamp, rowStr), info);
        }
        else
        {
            msgRow.Show(new CommonMsgRowInfo(-1, rowStr), info);

        }
    }

    /// <summary>
    /// 显示文字大括号补充
    /// </summary>
    public void AppendCurlyBraces(ref string str)
    {
        // Counts the { and } characters in the chunk, then patches any imbalance using temp, which
        // is carried from the previous chunk.
        string str2 = null;
        string right = "}";
        string left = "{";
        int leftCount = 0;
        int rightCount = 0;
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("{");
        System.Text.RegularExpressions.MatchCollection matches = regex.Matches(str);
        foreach (System.Text.RegularExpressions.Match match in matches)
        {
               leftCount++;
        }
        Debuger.Log("[ leftCount:  ]" + leftCount);
        regex = new System.Text.RegularExpressions.Regex("}");
        matches = regex.Matches(str);
        foreach (System.Text.RegularExpressions.Match match in matches)
        {
            rightCount++;
        }
        Debuger.Log("[ rightCount:  ]" + rightCount);


        // More opening than closing braces: the last character is saved in temp and replaced by },
        // closing the brace at the chunk's end.
        if (rightCount < leftCount)
        {
            temp = str.Substring(str.Length - 1, 1);
            str2 = str.Substring(0, str.Length - 1);
            str2 = str2 + right;
        }
        // A brace-free chunk while temp is set: temp takes the last two characters, which are
        // dropped, and the rest is wrapped in { and }.
        if (leftCount == 0 && rightCount == 0 && temp != null)
        {
            temp = str.Substring(str.Length - 2, 2);
            str2 = str.Substring(0, str.Length - 2);
            str2 = left + str2 + right;
        }
        // More closing than opening braces: { plus the carried temp is prefixed to reopen the
        // brace cut off in the previous chunk, and temp is cleared.
        if(leftCount<rightCount){
            str2 = left + temp + str;
            temp = null;
        }

        // When no rule applied, str is left unchanged.
        if (str2 != null)
        {
            str = str2;
        }
        Debuger.Log("[ STR ]" + str);
    }

}
