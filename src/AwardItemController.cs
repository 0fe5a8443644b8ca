/*
 * Refreshes the AwardItem view on the calling thread. Deletion unbinds the model and deactivates
 * the GameObject.
 */
using CoreFramework;

public class AwardItemController : Controller
{
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<AwardItem>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        this.gameObject.SetActive(false);
    }
}
