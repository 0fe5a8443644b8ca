using CoreFramework;

/// <summary>
/// 管家日志界面: opened by clicking the guardian; lists the "管家日志" push messages.
/// </summary>
public class GuardianLogView : UIViewControllerWithCloseBtn
{
    public void Show(ShowGuardianLogMsg msg)
    {
        base.Show();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowGuardianLogMsg>(Show);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowGuardianLogMsg>(Show);
    }
}
