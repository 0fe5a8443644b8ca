/*
 * Forwards each model change straight to the EggItem view and does not override deletion.
 */
using CoreFramework;

public class BuyEggController : Controller
{
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<EggItem>().UpdateView(model, type);
    }

}
