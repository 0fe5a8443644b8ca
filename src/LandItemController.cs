/*
 * Refreshes the LandItemView. Deletion unbinds the model and destroys the GameObject outright
 * instead of hiding it.
 */
using CoreFramework;
using UnityEngine;

public class LandItemController : Controller
{
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<LandItemView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        GameObject.Destroy(this.gameObject);
    }
}
