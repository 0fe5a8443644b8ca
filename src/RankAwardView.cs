/*
 * Shows rank rewards from the RankAwardModel instances. Each model adds a pooled title row,
 * followed by one pooled award item for each item id and amount. Closing sends the reward request
 * to the server, deletes all RankAwardModel data, and destroys the spawned rows.
 */
using UnityEngine;
using IxteVik;
using KBEngine;
using LitJson;
using UnityEngine.UI;

public class RankAwardView : UIViewController
{
    public GameObject nameParfab;
    public GameObject ItemParfab;
    public Transform nameParent;
    public Transform ItemParent;

    public Button CloseBtn;

    public BeltEffect beltEffect;

    Utils.ObjPool<RankTitleItem> RankItem_objPool;
    Utils.ObjPool<RankTitleAwardItem> RankAward_objPool;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void InitUi()//初始化界面
    {
        // Pools spawn title rows under nameParent and award items under ItemParent; ClearItem
        // empties both parents.
        RankItem_objPool = new Utils.ObjPool<RankTitleItem>(nameParfab, nameParent);
        RankAward_objPool = new Utils.ObjPool<RankTitleAwardItem>(ItemParfab, ItemParent);
    }

    public void Show(ShowRankAwardViewMsg msg)
    {
        if (RankAwardModel.All() != null)
        {
            RankAwardModel.All().ForEach(
                (mode1) =>
                {
                    RankTitleItem titleItem = RankItem_objPool.GetElement(false);
                    titleItem.Show(mode1.RankTitle);

                    // ItemIdList and ItemNumList are read in parallel, so ItemNumList needs at
                    // least as many entries as ItemIdList. Ids are strings parsed with int.Parse.
                    for (int i = 0; i < mode1.ItemIdList.Count; i++)
                    {
                        RankTitleAwardItem awardItem = RankAward_objPool.GetElement(false);
                        awardItem.Show(int.Parse(mode1.ItemIdList[i]), mode1.ItemNumList[i]);
                    }
                }
           );
        }
        Show();
        // The belt effect starts after the view is shown.
        beltEffect.ShowEffect();
    }

    private void ClearItem()
    {
        // Destroys every child, including pooled elements, so the next Show builds from the pool's
        // prefab again.
        foreach (Transform trans in nameParent)
        {
            Destroy(trans.gameObject);
        }
        foreach (Transform trans in ItemParent)
        {
            Destroy(trans.gameObject);
        }
    }

    private void CloseBtnClick()
    {
        // Sends the reward request first, then discards the local model data and UI rows so they
        // are not shown again.
        Account.baseCall.reqSendRankAward();

        CoreFramework.Model.DeleteAll<RankAwardModel>();
        ClearItem();
        Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(CloseBtn, CloseBtnClick);
        AddListener<ShowRankAwardViewMsg>(Show);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(CloseBtn, CloseBtnClick);
        RemoveListener<ShowRankAwardViewMsg>(Show);
    }

}
