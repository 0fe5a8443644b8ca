/*
 * One wish-tree entry: show and update notifications both end in ShowModel, which sets the name,
 * light marker and icon, and briefly enlarges the entry when the model asks.
 */
using UnityEngine;
using UnityEngine.UI;

public class WishTreeItem : UIViewController {

    public WishTreeModel wishTreeModel;
    public Image icon;
    public Image lightImg;
    public Text nametxt;


    public override void UpdateView(CoreFramework.Model pInfo, CoreFramework.NotifyViewType type)
    {
        wishTreeModel = pInfo as WishTreeModel;
        // Any other notification type only stores the model.
        if (type == CoreFramework.NotifyViewType.show)
        {
            ShowModel();
        }
        else if (type == CoreFramework.NotifyViewType.update)
        {
            UpdateModel();
        }
    }

    void ShowModel()
    {
        Debuger.Log("WishTreeItem_show");
        nametxt.text = wishTreeModel.name;
        lightImg.gameObject.SetActive(wishTreeModel.isLight);
        // The sprite name comes from the wishResInfoList entry whose ID equals this model's id.
        SetSprite(icon, GameService.data.wishResInfoList.Find(x => x.ID == wishTreeModel.id).SpriteIDName);
        // Scales to 1.1, then back to 1 after 2 seconds. Invoke finds SetScale by its name string,
        // so renaming SetScale stops the reset.
        if (wishTreeModel.isScal)
        {
            transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            Invoke("SetScale", 2);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
    void SetScale()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }
    void UpdateModel()
    {
        Debuger.Log("WishTreeItem_Update");
        ShowModel();
        
    }



    /// <summary>
    /// Maps ids 1 to 12 to fixed sprite names; any other id falls back to id 1's sprite.
    /// </summary>
    string getSpriteName()
    {
        switch (wishTreeModel.id)
        {
            case 1:
                return "XYS_Frame_icon_zz";
            case 2:
                return "XYS_Frame_icon_hf";
            case 3:
                return "XYS_Frame_icon_sl";
            case 4:
                return "XYS_Frame_icon_xk";
            case 5:
                return "XYS_Frame_icon_xy";
            case 6:
                return "XYS_Frame_icon_dw";
            case 7:
                return "XYS_Frame_icon_dzs";
            case 8:
                return "XYS_Frame_icon_xzs";
            case 9:
                return "XYS_Frame_icon_dyxb";
            case 10:
                return "XYS_Frame_icon_xyxb";
            case 11:
                return "XYS_Frame_icon_datm";
            case 12:
                return "XYS_Frame_icon_xatm";
            default:
                return "XYS_Frame_icon_zz";

        }
    }
}
