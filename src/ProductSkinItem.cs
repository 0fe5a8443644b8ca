/*
 * Displays one skin entry in a list and lets the player switch to it. UpdateView stores the pushed
 * SkinItemModel and, depending on the notification type, draws the entry, refreshes only its
 * in-use state, or moves it to the end of its parent. The button sends a use request for the
 * entry's uuid and is wired only while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using UnityEngine.Events;
using KBEngine;

public class ProductSkinItem : UIViewController
{

    public Image icon;

    public Image lightimag;

    public Text txtProductName;

    public Text txtProductNum;

    public Button btn_skin;

    /// <summary>
    /// Replaced on every UpdateView call. showView, updateView and the click handler all read
    /// whichever model arrived last.
    /// </summary>
    private SkinItemModel skinItemModel;
    private long productNum;

    public override void UpdateView(Model pInfo, NotifyViewType type)
    {
        skinItemModel = (SkinItemModel)pInfo;

        if (type == NotifyViewType.show)
        {

            showView();
        }
        else if (type == NotifyViewType.update)
        {

            updateView();

        }
        else if (type == NotifyViewType.sort)
        {
            this.transform.SetAsLastSibling();
        }
    }

    // 初次显示界面
    private void showView()
    {
        SetSprite(icon, skinItemModel.ItemInfo.itemDesc.ItemIconRes);
        SetLabel(txtProductName, skinItemModel.ItemInfo.itemDesc.ItemName);
        // Sets the name label again, without its last two characters, so the item name must have
        // at least two characters.
        SetLabel(txtProductName, skinItemModel.ItemInfo.itemDesc.ItemName.Substring(0, skinItemModel.ItemInfo.itemDesc.ItemName.Length - 2));
        // The in-use entry hides its button and shows the highlight and the current-skin label.
        // Any other entry shows only the button.
        if (skinItemModel.isFirstModel)
        {
            btn_skin.gameObject.SetActive(false);
            txtProductNum.gameObject.SetActive(true);
            SetLabel(txtProductNum, "当前使用皮肤");
            lightimag.gameObject.SetActive(true);

        }
        else
        {
            btn_skin.gameObject.SetActive(true);
            txtProductNum.gameObject.SetActive(false);
            lightimag.gameObject.SetActive(false);

        }
    }
    /// <summary>
    /// Repeats only the in-use toggle of showView and leaves the icon and name as already drawn, so
    /// a show notification must have come first.
    /// </summary>
    private void updateView()
    {
        if (skinItemModel.isFirstModel)
        {
            btn_skin.gameObject.SetActive(false);
            txtProductNum.gameObject.SetActive(true);
            SetLabel(txtProductNum, "当前使用皮肤");
            lightimag.gameObject.SetActive(true);

        }
        else
        {
            btn_skin.gameObject.SetActive(true);
            txtProductNum.gameObject.SetActive(false);
            lightimag.gameObject.SetActive(false);
        }
    }

    private void btn_skinClick()
    {
        // Requests use of one unit of the item with this uuid. This method changes no UI itself.
        Account.baseCall.bags.reqUseItem(skinItemModel.uuid, 1);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Added here and removed in OnDisable, so the handler is attached once per enabled period.
        AddButtonListener(btn_skin, btn_skinClick);
    }
    protected override void OnDisable()
    {
        base.OnDisable();

        RemoveButtonListener(btn_skin, btn_skinClick);
    }
}
