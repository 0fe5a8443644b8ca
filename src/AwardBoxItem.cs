/*
 * Renders one reward message with up to two reward items and counts down its claim deadline.
 * UpdateView stores the PushMessage and, by notify type, fills the view, reorders it among its
 * siblings or only restarts the countdown. The countdown rewrites the remaining time each second.
 * Once GameTool returns an empty string, it deletes the message and, if no gift messages remain,
 * sends UpdateBoxItemView. The claim button sends a reward request for the message Id.
 */
using CoreFramework;
using KBEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 消息基础信息
/// </summary>
public class AwardBoxItem : UIViewController
{
    public Image img_litle;
    public Image img_new;
    public Image img_icon1, img_icon2, img_skin1, img_skin2;
    public Text txt_num1, txt_num2, txt_info, txt_time;
    public Button btn_get;

    public PushMessage PushModel;



    public override void UpdateView(Model pInfo, NotifyViewType type)
    {
        PushModel = (PushMessage)pInfo;
        if (type == NotifyViewType.show)
            ShowModel();
        else if (type == NotifyViewType.sort)
            SortModel();
        else if (type == NotifyViewType.update)
            UpdateModel();
    }

    /// <summary>
    /// 更新邮件信息
    /// </summary>
    void UpdateModel()
    {
        // Unity cannot start a coroutine on an inactive object, so an inactive item's time text is
        // left unchanged.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(SetAwardEndTime());
        }
    }

    /// <summary>
    /// ItemIdList and ItemNumList must hold at least one entry, with ids parseable as int. A second
    /// entry is read whenever the count is not 1.
    /// </summary>
    void ShowModel()
    {
        img_skin1.gameObject.SetActive(false);
        SetSprite(img_litle, GetSpriteName());
        txt_info.text = PushModel.payload;
        string _spriteName = RankModel.GetAwardSpriteInfo(int.Parse(PushModel.ItemIdList[0]));
        Debuger.LogFormat("PushModel.ItemIdList[0]={0} spriteName:{1} ",PushModel.ItemIdList[0], _spriteName);
        SetSprite(img_icon1, _spriteName);
        // This item id always shows x1, whatever count is listed.
        if (int.Parse(PushModel.ItemIdList[0]) == 5003)
            txt_num1.text = "x1";
        else
            txt_num1.text = "x" + PushModel.ItemNumList[0];

        ItemDesc _temItemDesc = ItemDesc.GetItemDescByItemId(int.Parse(PushModel.ItemIdList[0]));
        // The first matched type turns on the skin overlay at 0.6 scale. The second type, or ID
        // 8001, gets 0.4 scale and leaves the overlay as set above. Any other item is full scale
        // with no overlay.
        if(_temItemDesc.ItemType == "皮肤")
        {
            img_skin1.gameObject.SetActive(true);
            img_icon1.transform.localScale = new Vector3(0.6f, 0.6f, 1);

        }
        else if(_temItemDesc.ItemType == "礼包"|| _temItemDesc.ID == 8001)
        {
            img_icon1.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        }
        else
        {
            img_skin1.gameObject.SetActive(false);
            img_icon1.transform.localScale = new Vector3(1, 1f, 1);
        }

       // A single item hides the whole second slot, including the parent of its count text.
       if(PushModel.ItemIdList.Count == 1)
        {
     
            txt_num2.gameObject.SetActive(false);
            img_icon2.gameObject.SetActive(false);
            txt_num2.transform.parent.SetActive(false);
        }
        else
        {
            Debuger.Log("PushModel.ItemIdList.Count=" + PushModel.ItemIdList.Count+"PushModel.ItemIdList[1]="+ PushModel.ItemIdList[1]);
            SetSprite(img_icon2, RankModel.GetAwardSpriteInfo(int.Parse(PushModel.ItemIdList[1])));
            txt_num2.text = "x"+ PushModel.ItemNumList[1];

            ItemDesc _temItemDesc2 = ItemDesc.GetItemDescByItemId(int.Parse(PushModel.ItemIdList[1]));
            if (_temItemDesc2.ItemType == "皮肤")
            {
                img_skin2.gameObject.SetActive(true);
                img_icon2.transform.localScale = new Vector3(0.6f, 0.6f, 1);

            }
            else if (_temItemDesc2.ItemType == "礼包")
            {
                img_skin2.gameObject.SetActive(false);
                img_icon2.transform.localScale = new Vector3(0.4f, 0.4f, 1);
            }
            else
            {
                img_skin2.gameObject.SetActive(false);
                img_icon2.transform.localScale = new Vector3(1, 1f, 1);
            }

        }


        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(SetAwardEndTime());
        }
    }

    /// <summary>
    /// Picks the frame sprite from the SubType of the message description whose ID equals
    /// MessageID; any unlisted subtype falls back to the first case's sprite.
    /// </summary>
    string GetSpriteName()
    {
        switch (GameService.data.smsMessageDescList.Find(x => x.ID == PushModel.MessageID).SubType)
        {
            case "排行榜":
                return "Xitong_Frame_phb";
             
            case "系统":
                return "Xitong_Frame_xt";
            
            case "好友":
                return "Xitong_Frame_hyzs";
            default:
                return "Xitong_Frame_phb";
        }
    }

    /// <summary>
    /// PushMessage.isSortGifts decides whether this item moves to the end or to the start of its
    /// parent's children.
    /// </summary>
    void SortModel()
    {
        if (PushMessage.isSortGifts)
            transform.SetAsLastSibling();
        else
            transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Ends itself after deleting the message, so each started coroutine stops at expiry. Server
    /// time is converted to a timestamp before it is compared with EndAwardTime.
    /// </summary>
    IEnumerator SetAwardEndTime()
    {
        while (true)
        {
            if (!string.IsNullOrEmpty(GameTool.GetRemainTimeAndProgress(Utils.DateTimeToTimestamp(GameTimeManager.Instance.simServerTime), PushModel.EndAwardTime, false)))
            {
                txt_time.text = GameTool.GetRemainTimeAndProgress(Utils.DateTimeToTimestamp(GameTimeManager.Instance.simServerTime), PushModel.EndAwardTime, false);
            }
            else
            {
                PushModel.Delete();
                if (PushMessage.AllType(PushType.gift).Count == 0)
                    TMessage.Notify<UpdateBoxItemView>(null);
                yield break;
            }
            yield return Utils.Yield.GetYieldForSeconds(1f);
        }
    }

    void GetOnClick()
    {
        KBEngine.Account.baseCall.Friends.reqMessageAward((ulong)PushModel.Id);
    }

    /// <summary>
    /// Binding the button on enable and unbinding it on disable keeps one listener across
    /// reactivations.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(btn_get, GetOnClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(btn_get, GetOnClick);
    }
}
