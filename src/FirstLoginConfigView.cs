/*
 * Runs the first-login setup as two steps: choosing a gender, then entering a nickname. Show
 * resets to the gender step with male selected. The toggles record the choice, and the gender
 * confirm button swaps to the nickname panel. Each edit of the name field recomputes its weighted
 * length and stores the text in nickname. ConfirmNickname checks that stored text and, for each
 * error kind, shows a toast and may rewrite the field. With no error it stores the gender in
 * UICache and sends the rename request.
 */
using System;
using CoreFramework;
using model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FirstLoginConfigView : UIViewController
{
    private Gender gender = Gender.female;
    private string nickname = string.Empty;
    public Button confirmGenderBtn;
    public Button confirmNicknameBtn;
    public UIInputField nameInput;
    public Toggle maleToggle;
    public Toggle femaleToggle;
    public GameObject genderRoot;
    public GameObject nicknameRoot;
    /// <summary>
    /// Weighted length of the current input: 2 for each character GameTool.CheckChineseChar accepts
    /// and 1 for any other, with a limit of 12.
    /// </summary>
    private int len = 0;//昵称用的长度
    public void Show(ShowFirstLoginConfigViewMsg msg)
    {
        Debuger.Log(123);

        genderRoot.SetActive(true);
        nicknameRoot.SetActive(false);
        // The toggle listeners in OnEnable set gender from these values whenever they change.
        maleToggle.isOn = true;
        femaleToggle.isOn = false;
        nameInput.text = string.Empty;
        base.Show();
    }
    private void ConfirmNickname()
    {
        Debuger.Log(gender);
        string str = nameInput.text;
        // The error is checked on nickname, the text saved by NameInputChange; str is the field
        // text used when rewriting the field.
        NicknameError error = GameTool.CheckNicknameError(nickname);
        if (PlayerPrefs.GetFloat("soundOn", 1) > 0)
            Audio.PlayClickOk();
        if (error == NicknameError.space)
        {
            UIViewSingleton<ToastManager>.Instance.Show("昵称不可全为空格", TOAST_TYPE.landscape, false);
            // Masks the name with one * per character, so three spaces become ***.
            nameInput.text = GameTool.GetRepeatCharStr(str.Length, "*");
        }
        else if (error == NicknameError.empty)
        {
            UIViewSingleton<ToastManager>.Instance.Show("昵称不可为空", TOAST_TYPE.landscape, false);
        }
        else if (error == NicknameError.overflow)
        {
            UIViewSingleton<ToastManager>.Instance.Show("昵称不可超出长度", TOAST_TYPE.landscape, false);
        }
        else if (error == NicknameError.sensitivity)
        {
            UIViewSingleton<ToastManager>.Instance.Show("昵称包含敏感词", TOAST_TYPE.landscape, false);
            // SensitiveCharIncluded rewrites str by reference, and the rewritten text goes back
            // into the field.
            GameTool.SensitiveCharIncluded(ref str);
            nameInput.text = str;
        }
        else if (error == NicknameError.emoji)
        {
            UIViewSingleton<ToastManager>.Instance.Show("昵称不可包含表情符号", TOAST_TYPE.landscape, false);
            // Replaces each surrogate pair whose high unit is U+D83D or U+D83C, and each U+FFFD,
            // with *. A pair is one match, so one such emoji becomes one *.
            nameInput.text = System.Text.RegularExpressions.Regex.Replace(str, @"\uD83D[\uDC00-\uDFFF]|\uD83C[\uDC00-\uDFFF]|\uFFFD", "*");
        }
        else
        {
            // Stored as a byte; UICache keeps the gender while reqChangeName sends only the
            // nickname.
            UICache.gender = (byte)gender;
            KBEngine.Account.baseCall.reqChangeName(nickname);
        }
    }
    private void Hide(HideFirstLoginConfigViewMsg msg)
    {
        base.Hide();
    }


    //判断昵称长度 一个中文两个长度
    private void NameInputChange(string str)
    {
        // Two Chinese characters plus "ab" give 2+2+1+1 = 6.
        len = 0;
        char b;
        for (int i = 0; i < str.Length; i++)
        {
            b = str[i];
            if (GameTool.CheckChineseChar(b))
            {
                len += 2;
            }
            else
            {
                len += 1;
            }
        }
        // Above 12 only the last character is dropped: eleven Latin letters plus one Chinese
        // character give 11+2 = 13, so the field keeps the eleven letters. nickname then reads the
        // field, so it holds the trimmed text.
        if (len > 12)
        {
            nameInput.text = str.Substring(0, str.Length - 1);
            UIViewSingleton<ToastManager>.Instance.Show("昵称不可超出长度", TOAST_TYPE.landscape, false);
        }
        nickname = nameInput.text;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Only a toggle turning on sets gender. The click sound also needs isShow.
        maleToggle.onValueChanged.AddListener(delegate (bool b)
        {
            if (isShow && b)
            {
                GameTool.playBttonMus();
            }
            if (b)
                gender = Gender.male;
        });
        femaleToggle.onValueChanged.AddListener(delegate (bool b)
        {
            if (isShow && b)
            {
                GameTool.playBttonMus();
            }
            if (b)
                gender = Gender.female;
        });
        // Moves from the gender step to the nickname step, with the OK sound when the soundOn
        // preference is above 0.
        confirmGenderBtn.onClick.AddListener(delegate ()
        {
            genderRoot.SetActive(false);
            nicknameRoot.SetActive(true);
            if (PlayerPrefs.GetFloat("soundOn", 1) > 0)
                Audio.PlayClickOk();
        });
        nameInput.onValueChanged.AddListener(NameInputChange);
        // Tapping the name field plays the button sound; OnDisable removes this same method.
        EventTriggerListener.Get(nameInput.gameObject).onClick += GameTool.playBttonMus;
        confirmNicknameBtn.onClick.AddListener(ConfirmNickname);
        this.AddListener<ShowFirstLoginConfigViewMsg>(Show);
        this.AddListener<HideFirstLoginConfigViewMsg>(Hide);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        // RemoveAllListeners also clears the anonymous delegates added in OnEnable, which have no
        // stored reference to remove one by one.
        maleToggle.onValueChanged.RemoveAllListeners();
        femaleToggle.onValueChanged.RemoveAllListeners();
        confirmGenderBtn.onClick.RemoveAllListeners();
        EventTriggerListener.Get(nameInput.gameObject).onClick -= GameTool.playBttonMus;
        nameInput.onValueChanged.RemoveAllListeners();
        confirmNicknameBtn.onClick.RemoveAllListeners();
        this.RemoveListener<ShowFirstLoginConfigViewMsg>(Show);
        this.RemoveListener<HideFirstLoginConfigViewMsg>(Hide);
    }

    //加载昵称替换用的敏感字库
    private void LoadFild()
    {
        // Joins every line of SensitiveWords1.txt under DataPath/GameData with no separator and
        // splits the result on commas into ResMgr.Instance.SentiWords, so lines "a,b," and "c"
        // give a, b and c.
        string _path = "";

        if (Application.platform == RuntimePlatform.Android)
        {
            _path = LuaFramework.Util.DataPath + "GameData/SensitiveWords1.txt";
        }
        else
        {
            _path = LuaFramework.Util.DataPath + "GameData/SensitiveWords1.txt";
        }

        string[] lines = System.IO.File.ReadAllLines(_path);
        string snText = "";
        for (int i = 0; i < lines.Length; i++)
        {
            snText += lines[i];
        }
        ResMgr.Instance.SentiWords = snText.Split(',');

    }
}
