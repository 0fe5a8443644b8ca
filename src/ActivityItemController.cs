/*
 * Picks which view to refresh from the model's ActivityType string. Deletion only unbinds the
 * model and leaves the GameObject in place.
 */
using CoreFramework;
using UnityEngine;

public class ActivityItemController : Controller {
    protected override void OnModelChanged(NotifyViewType type) {
        ActivityModel activityModel = model as ActivityModel;
        // An ActivityType other than these two strings updates no view.
        if (activityModel.ActivityType == "ShareActivity") {
            Debuger.Log("shareModelcontroll");
            ViewInstance<ShareView>().UpdateView(model, type);
        } else if (activityModel.ActivityType == "GzhActivity") {
            ViewInstance<GzhView>().UpdateView(model, type);
        }
    }

    protected override void OnModelDelete() {
        UnBindModel();
    }



}
