using CoreFramework;

/// <summary>
/// 管家日志界面: opened by clicking the guardian; lists the "管家日志" push messages (newest first, as the message
/// centre lists the others) and drops them when the guardian's time is up.
/// </summary>
public class GuardianLogView : UIViewControllerWithCloseBtn
{
    public UnityEngine.Transform logRoot;
    public UnityEngine.GameObject commonMsgItemPref;

    public override void InitUi()
    {
        PushMessage.GetPushInfosByType(PushType.guardian).ForEach(AddItem);
    }

    public void Show(ShowGuardianLogMsg msg)
    {
        base.Show();
    }

    //新的管家日志
    void AddItem(PushMessage model)
    {
        if (model.pushType != PushType.guardian) return;
        var item = Instantiate(commonMsgItemPref, logRoot);
        item.transform.SetAsFirstSibling();
        item.GetComponent<CommonMsgItemController>().BindModel(model);
        model.NotifyChange(NotifyViewType.afterInit);
    }

    void UpdateItem(UpdateMessageViewMsg msg)
    {
        AddItem(msg.model);
    }

    //管家到期: 清空日志
    void Clear(ClearGuardianLogMsg msg)
    {
        PushMessage.GetPushInfosByType(PushType.guardian).ForEach(model => model.Delete());
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowGuardianLogMsg>(Show);
        AddListener<UpdateMessageViewMsg>(UpdateItem);
        AddListener<ClearGuardianLogMsg>(Clear);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowGuardianLogMsg>(Show);
        RemoveListener<UpdateMessageViewMsg>(UpdateItem);
        RemoveListener<ClearGuardianLogMsg>(Clear);
    }
}
