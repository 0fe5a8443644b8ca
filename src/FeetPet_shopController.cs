/*
 * Refreshes the Feed_shopItem view on every model change. Deletion logs, unbinds the model and
 * deactivates the GameObject instead of destroying it.
 */
using Assets.CoreScripts.Manager;
using CoreFramework;
using UnityEngine;
using static Utils;

public class FeetPet_shopController : Controller {
    protected override void OnModelChanged(NotifyViewType type) {
        ViewInstance<Feed_shopItem>().UpdateView(model, type);
    }

    protected override void OnModelDelete() {
        Debuger.Log("FeetPet_shopController onModelDelete");
        UnBindModel();
        this.gameObject.SetActive(false);
    }
}
