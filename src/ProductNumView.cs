/*
 * Renders one inventory tile for an item and routes its buttons to skin, exchange, gift and use
 * actions. UpdateView stores the model and dispatches on the notify type. Show builds the layout
 * from the item's type, update refreshes the count or skin state and hides the tile at zero, and
 * sort moves the tile to the end of its parent. Displayed counts are re-read from the full
 * ItemModel list by item id rather than taken from the stored model, and button listeners are
 * bound in OnEnable and unbound in OnDisable.
 */
using CoreFramework;
using KBEngine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProductNumView : UIViewController {
    public Image icon;
    public Image lightimag;
    public Text txtProductName;
    public Text txtProductNum;
    public Button btn_skin;
    public Button btn_huan;
    public Button btn_give;
    public Button btn_use;

    ItemModel productModel;
    SkinItemModel skinItemModel;
    long productNum;
    /// <summary>
    /// Vector3.zero marks that the raised icon position has not been computed yet.
    /// </summary>
    private Vector3 _iconPos = Vector3.zero;

    /// <summary>
    /// First access moves the icon 15 units up from its current local position and caches the
    /// result, e.g. y 40 becomes 55; later reads return the cached value, so the shift happens once
    /// per tile.
    /// </summary>
    private Vector3 IconPos {
        get {
            if(_iconPos == Vector3.zero) {
                var vec = icon.transform.localPosition;
                _iconPos = icon.transform.localPosition = new Vector3(vec.x , vec.y + 15 , vec.z);
            }
            return _iconPos;
        }
    }

    List<ItemModel> _itemInfos {
        get {
            return Model.GetAll<ItemModel>();
        }
    }
    public override void UpdateView(Model pInfo , NotifyViewType type) {
        // Only an ItemModel fills productModel, which the show and update paths read.
        if(pInfo is ItemModel) {
            productModel = (ItemModel) pInfo;
        }
        else if(pInfo is SkinItemModel) {
            skinItemModel = (SkinItemModel) pInfo;
        }

        if(type == NotifyViewType.show)
            showView();
        else if(type == NotifyViewType.update)
            updateView();
        else if(type == NotifyViewType.sort)
            transform.SetAsLastSibling();
    }

    private void showView() {
        // All action buttons start hidden, and each item type turns on its own set below.
        btn_use.gameObject.SetActive(false);
        btn_give.gameObject.SetActive(false);
        btn_huan.gameObject.SetActive(false);
        // The icon comes from the product description when one exists, else from the item
        // description.
        if(productModel.productDesc == null) {
            Debuger.Log("productDesc.itemId" + productModel.itemDesc.ID);
            SetSprite(icon , productModel.itemDesc.ItemIconRes);
        }
        else {
            SetSprite(icon , productModel.productDesc.Icon);
        }

        SetLabel(txtProductName , productModel.itemDesc.ItemName);
        if("皮肤" == productModel.itemDesc.ItemType) {
            SetLabel(txtProductName , productModel.itemDesc.ItemName.Substring(0 , productModel.itemDesc.ItemName.Length - 2));//去掉“皮肤”

            // The first read of IconPos itself raises the icon; later reads keep it at that raised
            // spot.
            icon.transform.localPosition = IconPos;
            Debug.Log("prodInfo.Num=" + productModel.num);
            // For the skin currently in use, the equip button is hidden and the in-use label and
            // highlight are shown instead.
            if(UserInfo.instance.skin == productModel.itemId) {
                btn_skin.gameObject.SetActive(false);
                txtProductNum.gameObject.SetActive(true);
                SetLabel(txtProductNum , "当前使用皮肤");
                lightimag.gameObject.SetActive(true);
            }
            else {
                btn_skin.gameObject.SetActive(true);
                txtProductNum.gameObject.SetActive(false);
                lightimag.gameObject.SetActive(false);
            }
        }
        else if("果实" == productModel.itemDesc.ItemType) {
            txtProductNum.rectTransform().localPosition = new Vector3(0 , -83 , 0);//调整描述位置
            SetLabel(txtProductNum , GetProductNum());
            btn_huan.gameObject.SetActive(true);
            btn_give.gameObject.SetActive(true);
        }
        else if(productModel.itemDesc.itemInfoType == ItemInfoType.present) {
            txtProductNum.rectTransform().localPosition = new Vector3(0 , -83 , 0);//调整描述位置
            SetLabel(txtProductNum , GetProductNum());
            btn_use.gameObject.SetActive(true);
        }
        else {
            // Items of no special type show only the count, placed lower at -221.5.
            txtProductNum.rectTransform().localPosition = new Vector3(0 , -221.5f , 0);//调整描述位置
            btn_huan.gameObject.SetActive(false);
            btn_give.gameObject.SetActive(false);
            SetLabel(txtProductNum , GetProductNum());
        }
    }
    private void updateView() {
        if("皮肤" == productModel.itemDesc.ItemType) {
            if(UserInfo.instance.skin == productModel.itemId) {
                btn_skin.gameObject.SetActive(false);
                txtProductNum.gameObject.SetActive(true);
                SetLabel(txtProductNum , "当前使用皮肤");
                lightimag.gameObject.SetActive(true);
            }
            else {
                btn_skin.gameObject.SetActive(true);
                txtProductNum.gameObject.SetActive(false);
                lightimag.gameObject.SetActive(false);
            }
        }
        else {
            SetLabel(txtProductNum , GetProductNum());
        }

        // A count of 0 hides the tile and any other count shows it again; the activeSelf checks
        // skip needless SetActive calls.
        if(productModel.num == 0) {
            if(gameObject.activeSelf) gameObject.SetActive(false);
        }
        else {
            if(!gameObject.activeSelf) gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Looks up the current count by item id among all ItemModel entries. Counts above 100,000,000
    /// are shown in units of 亿 with two decimals, e.g. 250,000,000 gives 2.50亿; exactly 100,000,000
    /// or less is printed in full.
    /// </summary>
    private string GetProductNum() {
        productNum = _itemInfos.Find(x => x.itemId == productModel.itemId).num;
        string str;
        if(productNum > 100000000) {
            str = string.Format("{0}{1:F2}亿" , "数量:  " , productNum / 100000000f);
        }
        else {
            str = string.Format("{0}{1}" , "数量:  " , productNum);
        }
        return str;
    }

    private void btn_usePropClick() {
        //1判断使用是否生肖礼包，是则做判断
        if(productModel.itemId == 9101) {
            //2判断现有宠物数量是否到达生肖礼包上限
            int maxCount = GameService.data.petSelfDescList[0].PetMaxNum;

            // Pets flagged isKYTB do not count toward the limit.
            var _count = PetModel.All.FindAll(pet => !pet.isKYTB).Count;

            bool hasReachLimit = _count >= maxCount;
            if(hasReachLimit) {//3到达则提示
                MonoSingleton<PromptManager>.Instance.Show("当前宠物数量已达上限" , () => { } , null , -1f , PROMPT_TYPE.landscape);
            }
            else {//4未到达则使用
                // Confirming uses one unit of the item by its uuid, and cancelling does nothing.
                MonoSingleton<PromptManager>.Instance.Show("确定使用12生肖大礼包吗?" , () => Account.baseCall.bags.reqUseItem(productModel.uuid , 1) , () => { } , -1f , PROMPT_TYPE.landscape);

            }
        }
        else {
            MonoSingleton<PromptManager>.Instance.Show(string.Format("确定使用{0}吗?" , productModel.itemDesc.ItemName) , () => Account.baseCall.bags.reqUseItem(productModel.uuid , 1) , () => { } , -1f , PROMPT_TYPE.landscape);
        }
    }

    /// <summary>
    /// Changes only the local skin setting; the tile's label and highlight follow on its next
    /// update pass.
    /// </summary>
    private void btn_skinClick() {
        UserInfo.instance.skin = productModel.itemId;
    }

    private void btn_huanClick() {
        TMessage.Notify(new ShowFruitViewMsg() { item = productModel } , true);
    }

    private void btn_giveClick() {
        // The UICache fields are set before the friend view is requested, so it can read the item
        // and gift mode when it opens.
        UICache.isGiveFruit = true;
        UICache.isFristFrient = true;
        UICache.itemModel = productModel;
        TMessage.Notify(new ShowFriendViewMsg() { onlyShowFriendList = true , IsGive = true } , true);
    }

    #region override
    protected override void OnEnable() {
        base.OnEnable();
        AddButtonListener(btn_skin , btn_skinClick);
        AddButtonListener(btn_huan , btn_huanClick);
        AddButtonListener(btn_give , btn_giveClick);
        AddButtonListener(btn_use , btn_usePropClick);
    }

    protected override void OnDisable() {
        base.OnDisable();
        RemoveButtonListener(btn_skin , btn_skinClick);
        RemoveButtonListener(btn_give , btn_giveClick);
        RemoveButtonListener(btn_huan , btn_huanClick);
        RemoveButtonListener(btn_use , btn_usePropClick);
    }
    #endregion
}
