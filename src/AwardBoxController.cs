/*
 * Refreshes the AwardBoxItem view on the main thread through Loom. Deletion unbinds the model and
 * hides the GameObject instead of destroying it.
 */
using CoreFramework;

public class AwardBoxController : Controller
{
    protected override void OnModelChanged(NotifyViewType type)
    {
        Loom.QueueOnMainThread(()=>
            ViewInstance<AwardBoxItem>().UpdateView(model, type)
        , 0);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        this.gameObject.SetActive(false);
    }
}
