/*
 * After the base Start, subscribes to ShowRegisterView messages and responds to each by showing
 * RegisiterView.
 */
using UnityEngine;

public class RegisterController : CoreFramework.Controller
{
    public RegisterController() : base()
    {
    }
    protected override void Start()
    {
        base.Start();
        AddListener<ShowRegisterView>(Show);
    }

    private void Show(ShowRegisterView msg)
    {
        this.ViewInstance<RegisiterView>().Show();
    }
}
