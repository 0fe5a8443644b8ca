using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用户信息界面: opened from the HUD's head icon on the own farm; rename and change gender/icon.
/// </summary>
public class ModifyUserInfoView : UIViewControllerWithCloseBtn
{
    public UIInputField nameInput;
    public Button confirmBtn;
    private GenderAndIcon selected;

    public void Show(ShowModifyUserInfoViewMsg msg)
    {
        nameInput.text = UserInfo.instance.nickname;
        base.Show();
    }

    /// <summary>UserIconItem calls this when its toggle is switched on.</summary>
    public void OnIconToggleClick(GenderAndIcon gi)
    {
        selected = gi;
    }

    void OnConfirmClick()
    {
        string str = nameInput.text;
        if (str != UserInfo.instance.nickname)
        {
            NicknameError error = GameTool.CheckNicknameError(str);
            if (error != NicknameError.none)
            {
                UIViewSingleton<ToastManager>.Instance.Show("昵称不合法", TOAST_TYPE.landscape, false);
                return;
            }
            KBEngine.Account.baseCall.reqChangeName(str);
        }
        if (selected != null)
        {
            KBEngine.Account.baseCall.reqChangeData((byte)selected.gender, (uint)selected.iconIndex, 0);
        }
        Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowModifyUserInfoViewMsg>(Show);
        AddButtonListener(confirmBtn, OnConfirmClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowModifyUserInfoViewMsg>(Show);
        RemoveButtonListener(confirmBtn, OnConfirmClick);
    }
}
