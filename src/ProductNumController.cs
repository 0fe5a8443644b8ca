/*
 * Passes each model change and its NotifyViewType to ProductNumView; deleting the model unbinds it
 * and deactivates this GameObject.
 */
using UnityEngine;


public class ProductNumController : CoreFramework.Controller
{
    public ProductNumController() : base()
    {
    }

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<ProductNumView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        this.gameObject.SetActive(false);
    }
}
