/*
 * Forwards each bound-model change with its NotifyViewType to ProductView; when the model is
 * deleted it unbinds and deactivates this GameObject.
 */
using UnityEngine;

public class ProductController : CoreFramework.Controller
{
    public ProductController() : base()
    {
    }

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<ProductView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        Debuger.Log("productController onModelDelete");
        UnBindModel();
        this.gameObject.SetActive(false);
    }
}
