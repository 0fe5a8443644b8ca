/*
 * Shows one certificate item as a toggle in the pet-feeding warehouse. The item's state picks the
 * frame sprite and the text. Only a toggle turned on by the user while the item's state is 0 opens
 * the item menu. A sort notification turns the toggle on without opening the menu.
 */
using System;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

public class FeedPet_WarehouseCertificiateItemView: UIViewController
{
   public Image iconImg;
    public Image isHasImg;
    public Text numTxt;
    private Toggle _toggle;

    public string certific1 = "YZC_Frame_tjq";
    public string certific2 = "YZC_Frame_tjq2";

    public Toggle toggle
	{
		get {
			if (_toggle == null)
			{
                _toggle = GetComponent<Toggle>();
			}
			return _toggle;
		}
	}
    /// <summary>
    /// Set only while a sort selection is in progress, so OnToggle can tell that selection apart
    /// from a user click.
    /// </summary>
    bool isSort = false;
    ItemModel itemModel;
    
    DateTime _deadStageTimeLine;

    public override void UpdateView(Model model, NotifyViewType type)
    {
        itemModel = (ItemModel) model;
        if (type == NotifyViewType.show)
        {
            ShowModle();
        }
        else if (type == NotifyViewType.update)
        {
            UpdateModel();
        }else if (type == NotifyViewType.sort)
        {
            // Sorting selects this item through code, and the isSort flag stops the menu from
            // opening.
            SeletItem();
        }
    }

    private void SeletItem()
    {
        isSort = true;
        Debuger.Log("isSort=" + isSort);
        // Setting isOn makes Unity call OnToggle again if the value changes. That inner call still
        // sees isSort as true, so neither call sends the menu message.
        OnToggle(true);
    }

    /// <summary>
    /// Converts itemModel.endTime each time it is read; the backing field only stores the last
    /// result.
    /// </summary>
    DateTime deadStageTimeLine{
        get{
             _deadStageTimeLine = Utils.TimestampToDateTime(itemModel.endTime);
            return _deadStageTimeLine;}}

    void ShowModle()
    {
        // For state 0, the count is Property divided by 100, so a Property of 250 shows as 2.5.
        if (itemModel.state == 0)
        {
            isHasImg.gameObject.SetActive(false);
        SetSprite(iconImg, certific1);
        numTxt.text=$"可兑换：{(itemModel.Property / 100f)}个";
        }
        else
        {
            isHasImg.gameObject.SetActive(true);
            SetSprite(iconImg, certific2);
            numTxt.text=string.Empty;
        }
    }
    void UpdateModel()
    {
        // At zero count the item controller's SetModel takes over, and this view does not redraw
        // or reorder itself.
        if (itemModel.num == 0)
        {
            gameObject.GetComponent<FeedPetWarehouseCertificiItemController>().SetModel();
            return;
        }
        ShowModle();
        // A refreshed item moves to the end of its parent's children.
        transform.SetAsLastSibling();
    }
    
    void OnToggle(bool b)
    {
        if (b && !isSort && itemModel.state == 0)
        {
            TMessage.Notify<ShowItemMenuMsg>(new ShowItemMenuMsg() {model = itemModel, worldPos =transform.position});
            
        }
        if (b)
        {
            toggle.isOn = true;
        }
        
        isSort = false;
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
