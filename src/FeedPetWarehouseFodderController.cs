/*
 * Refreshes the FeedPet_WarehouseItemView on each model change. Deletion unbinds the model and
 * deactivates the GameObject.
 */
using CoreFramework;
using UnityEngine;

public class FeedPetWarehouseFodderController : Controller
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<FeedPet_WarehouseItemView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        this.gameObject.SetActive(false);
    }

}
