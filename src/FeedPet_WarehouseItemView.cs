using CoreFramework;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using EsotericSoftware.Spine;
using DG.Tweening;

/// <summary>
/// Shows one fodder item in the warehouse as a toggle. Every change of the toggle sends the item to
/// the saw panel.
/// </summary>
public class FeedPet_WarehouseItemView : UIViewController
{
    public Image iconImg;
    public Text nameTxt;
    public Text numTxt;
    private Toggle _toggle;
    ItemModel itemModel;
	public Toggle toggle{
		get {
			if (_toggle == null)
			{
				_toggle = this.GetComponent<Toggle>();
			}
			return _toggle;
		}
	}
    private List<ItemModel> _itemModels;
    /// <summary>
    /// Builds the list of fodder items on first access and keeps it afterwards. Items added to
    /// ItemModel.All later are not included.
    /// </summary>
    private List<ItemModel> FodderModels
    {
        get
        {
            if (_itemModels == null)
            {
                _itemModels = ItemModel.All.FindAll(item => item.itemDesc.itemInfoType == ItemInfoType.fodder);
            }
            return _itemModels;
        }
    }
    public override void UpdateView(Model model, NotifyViewType type)
    {
        itemModel = (ItemModel)model;
        if (type == NotifyViewType.show)
        {
            UnityEngine.Debug.Log("fodderItem itemModel:" + itemModel);
            nameTxt.text = itemModel.itemDesc.ItemName;
            numTxt.text = String.Format("X{0}",itemModel.num);
            // Looks up the icon by matching itemId in artResInfoList and uses its shop resource.
            SetSprite(iconImg, GameService.data.artResInfoList.Find(item => item.Itemid == itemModel.itemId).shopRes);
        }
        else if (type == NotifyViewType.update)
        {
            // A count of zero or less hides the item. A positive count shows it again and
            // refreshes the "X" count text, so an item can come back after a restock.
            if (itemModel.num <= 0)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                this.gameObject.SetActive(true);
                numTxt.text = String.Format("X{0}", itemModel.num);
            }
        }else if (type == NotifyViewType.sort)
        {
            SeletItem();
        }
    }

    private void SeletItem()
    {
        // Setting isOn fires onValueChanged only when the value actually changes, which then runs
        // OnToggle.
        toggle.isOn = true;
    }
    
    
    
    void OnToggle(bool b)
    {
        
        Debuger.LogFormat("{0} {1}",itemModel.itemId,b);
        // Sent for both on and off, because b is only logged and never checked.
        TMessage.Notify<SendToSawPanel>(new SendToSawPanel(){model = itemModel});
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        toggle.onValueChanged.AddListener(OnToggle);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        toggle.onValueChanged.RemoveListener(OnToggle);
    }
}
