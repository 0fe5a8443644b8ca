/*
 * Runs the panel for adding a new plot of land: it builds one pooled item per land type, tracks
 * which type is selected, and sends the purchase request for the plot index it was opened for.
 * InitUi creates the items once and registers the panel with LandManager. Show and Hide both call
 * ChangePosView, which selects the type with ID 102 again. Selection changes come in as
 * SendToEnlargePanel messages. The confirm button checks the player's coins against the selected
 * type's Value before posting EnlargeEndDragMsg. Listeners are attached in OnEnable and removed in
 * OnDisable.
 */
using Module.Log;
using System;
using System.Collections.Generic;
using EsotericSoftware.Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CoreFramework;
using DG.Tweening;
using CFUnit;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using LitJson;

/// <summary>
/// 土地新建
/// </summary>
public class EnlargePanel : UIViewController
{
    public GameObject LandRoot;
    public GameObject ItemPrefabs;
    public Button sureBtn;
    public Transform sparkling;
    //收益文本 
    public Text earningsTxt;

    /// <summary>
    /// Holds the selected type. The confirm handler and the earnings text read it, so it must be
    /// set by ChangePosView or changeItem before the first click.
    /// </summary>
    LandTypeModel seletLandType;     //当前选择土地类型
    /// <summary>
    /// Plot index taken from the last ShowEnlargeViewMsg and sent back unchanged in
    /// EnlargeEndDragMsg.
    /// </summary>
    private int LandIndex;

    /// <summary>
    /// Shop tab that GoToShop opens. It is set just before the delayed Invoke so the deferred call
    /// sees it.
    /// </summary>
    ShopDefaultTab wareHoussIsEmptyType;
    private Utils.ObjPool<LandItemController> LandItemProD_objPool;
    List<LandItemView> landItemViews;

    List<LandTypeModel> landTypes
    {
        get { return LandTypeModel.All; }
    }

    protected override void Awake()
    {

    }

    public override void InitUi()
    {
        MonoSingleton<LandManager>.Instance.enlargePanel = this;
        // Pooled items are parented under LandRoot. Each type added below is then moved to the end
        // of the sibling order, so children follow the order of LandTypeModel.All.
        this.LandItemProD_objPool = new Utils.ObjPool<LandItemController>(this.ItemPrefabs, this.LandRoot.transform);
        landItemViews = new List<LandItemView>();
        GameService.data.landTypeDescList.ForEach((info) =>
        {
            LandTypeModel model = new LandTypeModel(info.ID, info.LandType, info.Value, info.useNum, info.priceType, info.output,info.earnings,info.StealHarvest);
        } );
        // The type with ID 101 gets no item here. Show skips it in the same way, so it never has a
        // view to update.
        landTypes.ForEach((info) =>
        {
            if (info.ID != 101)
            {
                LandItemController obj = this.LandItemProD_objPool.GetElement();
                obj.transform.SetAsLastSibling();
                obj.BindModel(info);
                info.NotifyChange(NotifyViewType.show);
                // Keeps the item's transform on the model so other code can find where this type
                // is drawn.
                info.MyLandTypeTran = obj.transform;
                landItemViews.Add(obj.GetComponent<LandItemView>());
            }
        } );
        ChangePosView();
    }

    private void GoToShop()
    {
        Hide();
        // The second argument to Notify is true here, as in the confirm handler.
        TMessage.Notify<ShowShopViewMsg>(new ShowShopViewMsg() { shopDefaultTab = wareHoussIsEmptyType }, true);
    }

    /// <summary>
    /// 添加土地按钮逻辑处理
    /// </summary>
    private void sureBtnClick()
    {
        // If the player has fewer coins than the price, the panel does not send a request. It
        // shows a toast and opens the coin shop tab one second later. For example, with 300 coins
        // and a Value of 500, GoToShop runs after 1s.
        if (UserInfo.instance.coins < seletLandType.Value)
        {
            wareHoussIsEmptyType = ShopDefaultTab.coins;
            UIViewSingleton<ToastManager>.Instance.Show("游戏币不足，请及时兑换", TOAST_TYPE.landscape, false);
            Invoke("GoToShop",1f);
            return;
        }
        TMessage.Notify<EnlargeEndDragMsg>(new EnlargeEndDragMsg(){iValue = this.LandIndex ,landType = seletLandType.ID}, true);
    }


    //控制土地能达到的上线
    int NewLandCanNum(int Index)
    {
        switch (Index)
        {
         case 102:
                return 20;
        case 103:
                return 50;
        case 104:
                return 80;
          default:
                return 20;
        }
    }
    /// <summary>
    /// 改变item
    /// </summary>
    /// <param name="msg"></param>
    void changeItem(SendToEnlargePanel msg)
    {
        seletLandType = msg.model;
        // Only x follows the chosen item, so the marker slides sideways and keeps its own height
        // and depth.
        sparkling.position = new Vector3(msg.seleTransform.position.x, sparkling.position.y, sparkling.position.z);
        // Reads earnings[0] and earnings[1], so each type needs at least two earnings entries.
        earningsTxt.text = string.Format("收益{0}~{1}%,可使用{2}次", seletLandType.earnings[0], seletLandType.earnings[1], seletLandType.useNum);
        landItemViews.ForEach((view) =>
        {
            // Turns off the highlight on every other view and leaves the selected view's highlight
            // as it is.
            if (seletLandType != view.mLandType)
                view.lightImg.gameObject.SetActive(false);
        });
    }

    public override void Hide()
    {
        // Resets the selection to the default type only when the panel is showing, so it opens on
        // that type next time.
        if (isShow) {ChangePosView();}
        base.Hide();
    }
    
    public void Show(ShowEnlargeViewMsg msg)
    {
        this.LandIndex = msg.LandIndex;
        // The panel is placed at the canvas position LandManager gives for this plot index and
        // offset.
        Vector2 StartCanvasPos = MonoSingleton<LandManager>.Instance.GetCanvasPosByLandIndex(LandIndex,msg.OffPos);
        (content.transform as RectTransform).anchoredPosition = StartCanvasPos;
        landTypes.ForEach((info) =>
        {
            if (info.ID != 101)
            {
                info.NotifyChange(NotifyViewType.update);
            }
        } );
        ChangePosView();
        base.Show();
    }

    /// <summary>
    /// Puts the selection back on the view whose type ID is 102. That view is lit, its earnings go
    /// into the text, and all other views go dark.
    /// </summary>
    void ChangePosView()
    {
        landItemViews.ForEach((x) =>
        {
            if (x.mLandType.ID == 102)
            {
                    Debuger.Log($"x.name={x.name}pos={x.transform.position.x}x.model{x.mLandType.LandType}");
                    x.lightImg.gameObject.SetActive(true);
                    seletLandType = x.mLandType;
                    earningsTxt.text =string.Format("收益{0}~{1}%,可使用{2}次",seletLandType.earnings[0],seletLandType.earnings[1],seletLandType.useNum); 
                    // Moves the marker to the x of the parent's child at index 1, not to the
                    // view's own position. So it depends on the order of siblings under LandRoot.
                    sparkling.position = new Vector3(x.transform.parent.GetChild(1).position.x, sparkling.position.y,
                    sparkling.position.z);
                }
            else
            {
                x.lightImg.gameObject.SetActive(false);
            }
        });
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(this.sureBtn, sureBtnClick);
        AddListener<SendToEnlargePanel>(changeItem);
        AddListener<ShowEnlargeViewMsg>(Show);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(this.sureBtn, sureBtnClick);
        RemoveListener<SendToEnlargePanel>(changeItem);
        RemoveListener<ShowEnlargeViewMsg>(Show);
    }
}
