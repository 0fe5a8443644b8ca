/*
 * Shows a reward popup when a ShowAwardViewMsg arrives. It fills a grid with pooled AwardItem
 * views according to msg.ActivictType, then shows itself and plays the belt effect. Each show
 * first resets the grid to 300x200 spacing and 3 columns; type 9101 switches to 6 columns. Closing
 * deactivates the children under ItemParent, posts HideAwardViewMsg and hides the view. InitUi
 * must create the pool before Show or Init run.
 */
using CoreFramework;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奖励tip界面
/// </summary>
public class AwardView : UIViewController
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button BackBtn;
    Utils.ObjPool<AwardItemController> Award_objPool;

    [Header("奖励预制体")]
    public GameObject ObjItem;
    [Header("预制体父物体")]
    public Transform ItemParent;

    public BeltEffect beltEffect;
    public GridLayoutGroup layoutGroup;//物体排列脚本

    public override void InitUi()
    {
        if (Award_objPool == null)
            Award_objPool = new Utils.ObjPool<AwardItemController>(ObjItem, ItemParent);
    }

    public void Show(ShowAwardViewMsg msg)
    {
        layoutGroup.spacing = new Vector2(300, 200);
        layoutGroup.constraintCount = 3;
        // Type 1 reads task 1 and maps share count to an award value: 1, 3 and 5 select awardValue
        // indexes 0, 1 and 2, all with the first award type. Any other share count still takes an
        // element from the pool but makes no ShowView call on it.
        if (msg.ActivictType == 1)
        {
            TaskInfo temp = GameService.data.taskInfo.Find(x => x.ID == msg.ActivictType);
            AwardItemController a = Award_objPool.GetElement();
            if (msg.ShareNum == 1)
            {
                a.GetComponent<AwardItem>().ShowView(temp.awardType[0], temp.awardValue[0]);
            }
            else if (msg.ShareNum == 3)
            {
                a.GetComponent<AwardItem>().ShowView(temp.awardType[0], temp.awardValue[1]);
            }
            else if (msg.ShareNum == 5)
            {
                a.GetComponent<AwardItem>().ShowView(temp.awardType[0], temp.awardValue[2]);
            }
        }
        else if (msg.ActivictType == 2)
        {
            // Type 2 shows every award of task 2, so awardValue must be at least as long as
            // awardType.
            TaskInfo temp2 = GameService.data.taskInfo.Find(x => x.ID == msg.ActivictType);

            for (int i = 0; i < temp2.awardType.Length; i++)
            {
                AwardItemController b = Award_objPool.GetElement();
                b.GetComponent<AwardItem>().ShowView(temp2.awardType[i], temp2.awardValue[i]);

            }
        }
        else if (msg.ActivictType == 3)
        {
            // Type 3 shows the wish-tree awards, each with a sprite looked up from the wish
            // resource for the current AwardId.
            WishTreeModel.aWARD_INFOs.ForEach(info =>
            {
                Debuger.Log("AwardId="+ WishTreeModel.AwardId + "item="+info.ItemType + "num="+info.ItemNum);
                //info.ItemType -> item id 
                //info.ItemNum -> item nums
                AwardItemController b = Award_objPool.GetElement();
                b.GetComponent<AwardItem>().ShowView(info.ItemType, info.ItemNum,WishRes.GetIDWishRes(WishTreeModel.AwardId).GetItemSprite(info.ItemType));
            });

        }
        else if (msg.ActivictType == 9101)//圣诞砸礼物的奖励
        {
            // Both branches use 6 columns; only the horizontal spacing differs, 30 for more than 6
            // items and 60 otherwise. Items are shown with isPresent true.
            if (msg.itemMap.Count > 6)
            {
                layoutGroup.spacing = new Vector2(30, 100);
                layoutGroup.constraintCount = 6;
            }
            else
            {
                layoutGroup.spacing = new Vector2(60, 100);
                layoutGroup.constraintCount = 6;
            }

            foreach (var item in msg.itemMap)
            {
                Debug.LogFormat("kvp: key:{0} value:{1}",item.Key,item.Value);
                AwardItemController b = Award_objPool.GetElement();
                b.GetComponent<AwardItem>().ShowView(item.Key, item.Value,true);
            }
        }
        else
        {
            // Any other type shows the single item msg.ItemId with ShareNum as its count; an
            // ItemId of 0 shows nothing.
            if (msg.ItemId != 0)
            {
                AwardItemController b = Award_objPool.GetElement();
                Debuger.Log("msg.ItemId="+msg.ItemId+ "itemInfoType="+ ItemDesc.GetItemDescByItemId(msg.ItemId).itemInfoType);
                switch (ItemDesc.GetItemDescByItemId(msg.ItemId).itemInfoType)
                {
                    case ItemInfoType.certificate:
                        b.GetComponent<AwardItem>().ShowView(msg.ItemId, msg.ShareNum);
                        break;
                    default:
                        b.GetComponent<AwardItem>().ShowView(msg.ItemId, msg.ShareNum);
                        break;
                }
            }
        }

        // base.Show is called only after the grid has been filled.
        base.Show();

        beltEffect.ShowEffect();
    }

    /// <summary>
    /// Binds every AwardModel to a pooled item and sends it show, so each AwardItem refreshes its
    /// count text.
    /// </summary>
    void Init()
    {
        AwardModel.All.ForEach(model =>
        {
            AwardItemController a = Award_objPool.GetElement();
            a.BindModel(model);
            model.NotifyChange(NotifyViewType.show);

        });
    }

    /// <summary>
    /// 返回界面
    /// </summary>
    void BackBtnClick()
    {
        // Only direct children of ItemParent are deactivated, and this happens before the hide
        // message is sent.
        foreach (var item in ItemParent)
        {
            ((Transform)item).SetActive(false);
        }
        TMessage.Notify<HideAwardViewMsg>(null);
        Hide();
    }

    /// <summary>
    /// The message listener exists only while the view is enabled, so a disabled AwardView ignores
    /// ShowAwardViewMsg.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        this.AddListener<ShowAwardViewMsg>(Show);
        AddButtonListener(BackBtn, BackBtnClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        this.RemoveListener<ShowAwardViewMsg>(Show);
        RemoveButtonListener(BackBtn, BackBtnClick);
    }
}
