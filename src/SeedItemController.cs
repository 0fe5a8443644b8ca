/*
 * Passes each model change and its NotifyViewType to SeedItemView; deleting the model unbinds it
 * and deactivates this GameObject.
 */
using UnityEngine;

public class SeedItemController : CoreFramework.Controller
{
    public SeedItemController() : base()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<SeedItemView>().UpdateView(model, type);
    }
    protected override void OnModelDelete()
    {
        UnBindModel();
        gameObject.SetActive(false);
    }
}
