/*
 * Screen for editing the user's nickname, gender and head icon. Show copies the current UserInfo
 * into the fields and draws nine icons for the chosen gender. The gender toggles redraw them, and
 * OnIconToggleClick records the icon picked. OnConfirmClick checks a changed nickname, sends only
 * the requests whose values differ, then hides the screen. OnEnable and OnDisable add and remove
 * the same handlers in pairs.
 */
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用户信息界面: opened from the HUD's head icon on the own farm; rename and change gender/icon.
/// </summary>
public class ModifyUserInfoView : UIViewControllerWithCloseBtn
{
    /// <summary>
    /// Icons are numbered 1 to IconCount. Icon i sits in items[i - 1].
    /// </summary>
    private const int IconCount = 9;//人物头像 1-9
    public UIInputField nameInput;
    public Button confirmBtn;
    public Toggle maleToggle;
    public Toggle femaleToggle;
    public ToggleGroup iconGroup;
    public Transform iconRoot;
    public GameObject iconItemPref;
    private Gender gender;
    /// <summary>
    /// selected starts as the saved gender and icon. The request sends its icon index together with
    /// the gender field, not selected's own gender.
    /// </summary>
    private GenderAndIcon selected;
    private List<UserIconItem> items = new List<UserIconItem>();

    public void Show(ShowModifyUserInfoViewMsg msg)
    {
        UserInfo info = UserInfo.instance;
        nameInput.text = info.nickname;
        selected = new GenderAndIcon(info.gender, info.picIndex);
        // Any saved gender other than female shows as male.
        gender = info.gender == Gender.female ? Gender.female : Gender.male;
        maleToggle.isOn = gender == Gender.male;
        femaleToggle.isOn = gender == Gender.female;
        ShowIcons();
        base.Show();
    }

    //按性别显示头像, 选中当前的头像序号
    private void ShowIcons()
    {
        for (int i = 1; i <= IconCount; i++)
        {
            // Items are created only the first time. Later calls reuse the nine items and only
            // call Show on them again.
            if (items.Count < i)
            {
                GameObject go = Instantiate(iconItemPref, iconRoot);
                items.Add(go.GetComponent<UserIconItem>());
            }
            // Only the icon whose number equals the selected index starts switched on. After a
            // gender change, the same icon number stays selected.
            items[i - 1].Show(new GenderAndIcon(gender, i), this, iconGroup, i == selected.iconIndex);
        }
    }

    /// <summary>UserIconItem calls this when its toggle is switched on.</summary>
    public void OnIconToggleClick(GenderAndIcon gi)
    {
        selected = gi;
    }

    private void OnGenderToggle(bool b)
    {
        Gender g = maleToggle.isOn ? Gender.male : Gender.female;
        // Both toggles call this. The call with b false, from the toggle switching off, is
        // ignored, and so is a call that leaves the gender unchanged, so a change redraws once.
        if (!b || g == gender) return;
        gender = g;
        if (isShow)
            ShowIcons();
    }

    private void OnConfirmClick()
    {
        // When "soundOn" is missing, GetFloat returns the default 1, so the click sound plays.
        if (PlayerPrefs.GetFloat("soundOn", 1) > 0)
            Audio.PlayClickOk();
        string str = nameInput.text;
        UserInfo info = UserInfo.instance;
        // The name is checked only if it changed. Each error returns before any request is sent,
        // so gender and icon changes are dropped too and the view stays open.
        if (str != info.nickname)
        {
            switch (GameTool.CheckNicknameError(str))
            {
                case NicknameError.space:
                    UIViewSingleton<ToastManager>.Instance.Show("昵称不可全为空格", TOAST_TYPE.landscape, false);
                    // A name of only spaces is replaced with as many asterisks as it has
                    // characters.
                    nameInput.text = GameTool.GetRepeatCharStr(str.Length, "*");
                    return;
                case NicknameError.empty:
                    UIViewSingleton<ToastManager>.Instance.Show("昵称不可为空", TOAST_TYPE.landscape, false);
                    return;
                case NicknameError.overflow:
                    UIViewSingleton<ToastManager>.Instance.Show("昵称不可超出长度", TOAST_TYPE.landscape, false);
                    return;
                case NicknameError.sensitivity:
                    UIViewSingleton<ToastManager>.Instance.Show("昵称包含敏感词", TOAST_TYPE.landscape, false);
                    // str is passed by ref, and whatever the call leaves in it is put back into
                    // the input.
                    GameTool.SensitiveCharIncluded(ref str);
                    nameInput.text = str;
                    return;
                case NicknameError.emoji:
                    UIViewSingleton<ToastManager>.Instance.Show("昵称不可包含表情符号", TOAST_TYPE.landscape, false);
                    // Each surrogate pair whose high half is D83D or D83C becomes one "*", as does
                    // each U+FFFD replacement character.
                    nameInput.text = System.Text.RegularExpressions.Regex.Replace(str, @"\uD83D[\uDC00-\uDFFF]|\uD83C[\uDC00-\uDFFF]|\uFFFD", "*");
                    return;
            }
            KBEngine.Account.baseCall.reqChangeName(str);
        }
        if (gender != info.gender || selected.iconIndex != info.picIndex)
        {
            // Sent on its own when only the gender or only the icon changed. The third value is
            // always 0.
            KBEngine.Account.baseCall.reqChangeData((byte)gender, (uint)selected.iconIndex, 0);
        }
        Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowModifyUserInfoViewMsg>(Show);
        AddButtonListener(confirmBtn, OnConfirmClick);
        maleToggle.onValueChanged.AddListener(OnGenderToggle);
        femaleToggle.onValueChanged.AddListener(OnGenderToggle);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowModifyUserInfoViewMsg>(Show);
        RemoveButtonListener(confirmBtn, OnConfirmClick);
        maleToggle.onValueChanged.RemoveListener(OnGenderToggle);
        femaleToggle.onValueChanged.RemoveListener(OnGenderToggle);
    }
}
