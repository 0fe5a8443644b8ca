/*
 * Passes each model change to TreeStatePanel and overrides UnBindModel to hide the panel after
 * unbinding, so every unbind, including the one on model deletion, hides it.
 */
using UnityEngine;

public class TreeStateController : CoreFramework.Controller
{
    public TreeStateController() : base()
    {
    }
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<TreeStatePanel>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        ViewInstance<TreeStatePanel>().Hide();
    }

    public override void UnBindModel()
    {
        base.UnBindModel();
        ViewInstance<TreeStatePanel>().Hide();
    }
}
