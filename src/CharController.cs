/*
 * Base controller for characters. It refreshes the CharView and, on deletion, unbinds the model
 * and stops the view's behaviours.
 */
using UnityEngine;
using CoreFramework;

public class CharController : Controller
{

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<CharView>().UpdateView(model,type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        ViewInstance<CharView>().StopBehaviours();
    }
}
