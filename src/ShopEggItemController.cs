/*
 * Passes each model change and its NotifyViewType to ShopEggItem; when the model is deleted it
 * logs, unbinds and deactivates this GameObject.
 */
using UnityEngine;

public class ShopEggItemController : CoreFramework.Controller
{
    public ShopEggItemController() : base()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<ShopEggItem>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        Debuger.Log("ShopEggItemController onModelDelete");

        UnBindModel();
        this.gameObject.SetActive(false);
    }



}
