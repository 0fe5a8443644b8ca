/*
 * Passes each model change and its NotifyViewType to ProductSkinItem; deleting the model unbinds
 * it and deactivates this GameObject.
 */
using UnityEngine;

public class SkinItemController : CoreFramework.Controller
{
    public SkinItemController() : base()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<ProductSkinItem>().UpdateView(model, type);
    }
    protected override void OnModelDelete()
    {
        UnBindModel();
        gameObject.SetActive(false);
    }

}
