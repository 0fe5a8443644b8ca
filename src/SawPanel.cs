/*
 * Seed picker for planting a land plot. InitUi registers the panel with LandManager and builds one
 * pooled item view per seed-type ItemModel. Show greys the seeds not offered for the selected land
 * type, then lights and selects the first offered one and places the panel beside the plot. The
 * confirm button either sends SawDragMsg with the plot index and item id or, when stock is zero,
 * toasts and opens the shop's seed tab a second later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using CoreFramework;

public class SawPanel : UIViewController
{

    public GameObject seedNotEnoughRoot;
    public GameObject ItemPrefabs;
    public RectTransform scroll;
    public Image seedCountBg;
    
    public Button sureBtn;


    /// <summary>
    /// Plot indices already reported in the current drag, so each plot is announced once per drag.
    /// </summary>
    List<int> dragLandCache = new List<int>();
    private ItemModel seletProduct;
    private int LandIndex;

    #region 页面打开时数据拿取
    ShopDefaultTab wareHoussIsEmptyType;
    //!-----------------------------------------------
    Utils.ObjPool<SeedItemController> seedProD_objPool;
    List<ItemModel> seedProductDesc; //种子实例
    List<SeedItemView> seedItemViews; //已生成种子组件
    List<ItemModel> seedItem;
    //--------------------------------------------------
    #endregion

    protected override void Awake()
    {
       
       
    }
    

    protected override void OnEnable()
    {
        base.OnEnable();
        
        AddButtonListener(sureBtn,sureBtnClick);
       
        AddListener<SendToSawPanel>(changeItem);
        AddListener<ShowSawViewMsg>(Show);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(sureBtn, sureBtnClick);
        RemoveListener<SendToSawPanel>(changeItem);
        RemoveListener<ShowSawViewMsg>(Show);
    }
    /// <summary>
    /// 获取产品类型的产品描述
    /// </summary>
    /// <returns></returns>
    List<ItemModel> GetSeedProductInfosByType()
    {
        var ret = ItemModel.All.FindAll(pInfo =>
        {
            if (pInfo.productDesc == null) return false;
            if (pInfo.productDesc.productType == ProductType.seed) return true;
            return false;
        });
        return ret;
    }

    public override void InitUi()
    {


      

        MonoSingleton<LandManager>.Instance.sawPanel = this;

        // Only the pool creation depends on this null check; the lines below run on every InitUi
        // call.
        if (seedProD_objPool == null)
            seedProD_objPool = new Utils.ObjPool<SeedItemController>(ItemPrefabs, seedNotEnoughRoot.transform);
            seedItemViews = new List<SeedItemView>();
            seedProductDesc = GetSeedProductInfosByType();
            for (int i = 0; i < seedProductDesc.Count; i++)
            {
                var ss = seedProD_objPool.GetElement(false);
                seedItemViews.Add( ss.GetComponent<SeedItemView>());
                ss.BindModel(seedProductDesc[i]);
                seedProductDesc[i].NotifyChange(NotifyViewType.show);
            }
        }
    #region 播种锤子-------------------------------------------------
     
    /// <summary>
    /// Only switches highlights off, on every item except the chosen one; it never turns one on.
    /// </summary>
    void changeItem(SendToSawPanel msg)
    {
        seletProduct = msg.model;
        seedItemViews.ForEach(info =>
        {
            if(info.ProdInfo!=msg.model)
            {
                
                info.lightImg.gameObject.SetActive(false);
            }
          
        });
    }



    void GoToShop()
    {
        base.Hide();
        TMessage.Notify(new ShowShopViewMsg { shopDefaultTab = wareHoussIsEmptyType });
    }
    /// <summary>
    /// Does nothing without a selection, which happens when no seed suits the plot.
    /// </summary>
    void sureBtnClick()
    {
        if (seletProduct == null) return;
        var currentStock = ItemModel.All.Find(x =>
        {
            return x.itemId == seletProduct.itemId;
        }).num;
       
      
        if (currentStock==0)
        {//主动跳转商店
            wareHoussIsEmptyType = ShopDefaultTab.seed;
            UIViewSingleton<ToastManager>.Instance.ShowFormat("{0}不足，请及时购买",GameService.data.itemDescList.Find(x => { return x.ID == seletProduct.itemId; }).ItemName);
            // Invoke finds GoToShop by its name, and the one-second delay keeps the toast visible
            // first.
            Invoke("GoToShop", 1);
            return;
        }
        Debuger.Log("btn==>");
        TMessage.Notify(new SawDragMsg { iValue= LandIndex,itemId=seletProduct.itemId });
        base.Hide();
    }

    bool isInit;
    public void  Show(ShowSawViewMsg msg)
    {
        if (UICache.showingGiveLandInfoView)
        {
            Debuger.Log("不可以播种");
            return;
        }

        if (seedProductDesc==null)
        {
            return;
        }
        seedProductDesc.ForEach(info => info.NotifyChange(NotifyViewType.update));

        seedItem=LandModel.list_seedModel(LandModel.currSelect.landType);

        // If no item matches the land type, the selection stays null.
        seletProduct = null;
        bool isFirstItemModel = true;
        // Items offered for the land type turn white, and the first of them in list order is lit
        // and selected.
        for (int i=0;i< seedItemViews.Count;i++)
        {
            if(seedItem.Find(x=>x.itemId== seedItemViews[i].ProdInfo.itemId)==null)
            {
                //变灰
                seedItemViews[i].changeGrey();
            }
            else
            {
                seedItemViews[i].changeWhite();
                if (isFirstItemModel)
                { //第一个亮灯
                    seedItemViews[i].lightImg.gameObject.SetActive(true);
                    seletProduct = seedItemViews[i].ProdInfo;
                    isFirstItemModel = false;
                }
                else
                {
                    seedItemViews[i].lightImg.gameObject.SetActive(false);
                }
            }
        }
        LandIndex = msg.LandIndex;
        //布局------
        if (GetSeedProductInfosByType().Count >2&&isInit==false)
        {
            // Runs once: each seed beyond two widens the background and scroll area by 240, so
            // five seeds add (5 - 2) * 240 = 720.
            int count = GetSeedProductInfosByType().Count;
            Vector2 backgroundOldsize = seedCountBg.GetComponent<RectTransform>().sizeDelta;
            seedCountBg.GetComponent<RectTransform>().sizeDelta = new Vector2(backgroundOldsize.x + (count - 2) * 240, backgroundOldsize.y);
            scroll.sizeDelta = new Vector2(scroll.sizeDelta.x + (count - 2) * 240, scroll.sizeDelta.y);

            isInit = true;
        }
       
        
            Vector2 canvasPos = GetLandIndexPos(LandIndex);

        Debuger.Log("landIndex="+LandIndex+"  canvasPos="+ canvasPos);
        (content.transform).GetComponent<RectTransform>().anchoredPosition = canvasPos;

            base.Show();

    }

    /// <summary>
    /// The offset is (-275, 13) for width 2160 and (-245, 10) for every other size, including any
    /// 1920 width.
    /// </summary>
    Vector2 GetLandIndexPos(int index)
    {
        if (GameTool.UIScreen().x == 1920)
        {
            if (GameTool.UIScreen().y == 1080)
            {
                return MonoSingleton<LandManager>.Instance.GetCanvasPosByLandIndex(index, new Vector2(-245, 10));
            }
        }
        if (GameTool.UIScreen().x == 2160)
        {
            return MonoSingleton<LandManager>.Instance.GetCanvasPosByLandIndex(index, new Vector2(-275, 13));
        }
        else
        {
            return MonoSingleton<LandManager>.Instance.GetCanvasPosByLandIndex(index, new Vector2(-245, 10));
        }
    }

    #endregion
    #region 拖动播种---不要删
    void OnBeginDrag(PointerEventData eventData)
    {
        dragLandCache.Clear();
    }

    /// <summary>
    /// The number after the first '-' in a hovered object's name is the plot index. When several
    /// names match, the last one wins, and int.Parse needs a number there. A new index is announced
    /// without an itemId.
    /// </summary>
    void OnDrag(PointerEventData eventData)
    {
        int index = -1;
        eventData.hovered.ForEach(go =>
        {
            if (go.name.Contains("-"))
            {
                var nameSplit = go.name.Split('-');
                index = int.Parse(nameSplit[1]);
            }

        });
        if (index >= 0)
        {
            bool exist = dragLandCache.Exists(i =>
            {
                if (i == index)
                    return true;
                return false;
            });

            if (!exist)
            {
                dragLandCache.Add(index);
                TMessage.Notify(new SawDragMsg { iValue = index });
            }
        }
     
    }

    void OnEndDrag(PointerEventData eventData)
    {
    }
    #endregion


    /// <summary>
    /// This hides the base Hide, and the panel's own close paths call base.Hide.
    /// </summary>
    public  void Hide()
    {
        content.SetActive(false);
        isShow = false;
    }
}
