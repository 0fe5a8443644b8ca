/*
 * Renders one chunk of a push message: a date for the first row, a guardian-specific divider
 * layout, and the text body. Messages other than ID 3017 pass through GameTool.DecorateMessage,
 * while 3017 has its braces removed and is shown as plain text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;

public class CommonMsgRow : UIViewController
{
    public CommonMsgRowInfo info;
    public Text dateTimeText;
    public Text detailText;
    public Image Line;//分割线
    public void Show(CommonMsgRowInfo info, PushMessage model)
    {
        this.info = info;

        // A timestamp of -1 marks a continuation row, which hides the date; any other value is
        // shown as month/day hour:minute.
        dateTimeText.gameObject.SetActive(info.serverTimeStamp != -1);
        if (info.serverTimeStamp != -1)
        {
            dateTimeText.text = Utils.TimestampToDateTime(info.serverTimeStamp)
                                  .ToString("MM/dd HH:mm");
        }
        else
        {
            dateTimeText.gameObject.SetActive(false);
        }

        if (model.pushType == PushType.guardian)
        {
            // Guardian rows use a wider divider at a fixed position.
            Line.rectTransform.sizeDelta = new Vector2(1080, 1);
            Line.rectTransform.localPosition = new Vector3(580, -83, 0);
        }
        string str = info.payload;

        if (model.MessageID != 3017)
        {
            str = GameTool.DecorateMessage(str);
        }
        else if (str.Contains("{") || str.Contains("}"))
        {
            if (!str.Contains("{") || !str.Contains("}"))
            {
                if (!str.Contains("{"))
                {
                    str = str.Insert(0, string.Empty);
                }
                else
                {
                    str = str.Insert(str.Length, string.Empty);
                }
            }
            //将{}删除
            str = str.Replace("{", string.Empty);
            str = str.Replace("}", string.Empty);

        }

        detailText.text = str;
    }
    /// <summary>
    /// 文字
    /// </summary>
    public void DetailTextMsg()
    {
        //设置位置
        detailText.rectTransform.sizeDelta = new Vector2(1240, 66.7f);
        // Gives the detail text a fixed wide size and position.
        detailText.rectTransform.localPosition = new Vector3(660, -51, 0);
    }
}
