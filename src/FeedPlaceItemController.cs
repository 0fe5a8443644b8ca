/*
 * Refreshes the FeedPlaceView on model changes. Deletion logs, unbinds the model and deactivates
 * the GameObject instead of destroying it.
 */
using CoreFramework;
public class FeedPlaceItemController : Controller
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<FeedPlaceView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        Debuger.Log("FeedPlaceItemController onModelDelete");
        UnBindModel();
        this.gameObject.SetActive(false);
    }

}
