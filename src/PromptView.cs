/*
 * Modal prompt box. The public Show picks a layout from the callbacks given: message only
 * (optionally closing itself after a timeout), OK only, or OK and Cancel; ShowWithToggle adds a
 * checkbox reported through a TG callback. Each layout starts from HideAll and stores its actions
 * in mOK, mCancel or mTG for the handlers, which close the box before invoking them. Close clears
 * the active scene's prompt manager flag and destroys the object, so an instance is shown once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class PromptView : MonoBehaviour
{
    public PROMPT_TYPE mType;
    public Text mTitle;
    public Text mToggleTip;
    public Button mButtonOK;
    public Button mButtonCancel;
    public GameObject mAniImage;
    public Toggle mToggle;
    public RectTransform adapterRT;
    public RectTransform panelRT;
    public RectTransform titleRoot;
    public Text TobRight;
    public delegate void TG(bool b);

    protected Action mOK;
    protected Action mCancel;
    protected TG mTG;

    /// <summary>
    /// Update advances this timer by frame time, and Escape is acted on only after it has timed out
    /// at least once.
    /// </summary>
    CrudeElapsedTimer timer = new CrudeElapsedTimer(1);

    void Update()
    {
        if (timer != null)
        {
            timer.Advance(Time.deltaTime);
            if (timer.TimeOutCount > 0)
            {
                // GetKey is true on every frame the key is held, but OnClickCancel deactivates the
                // object, so cancel runs on the first such frame only.
                if(Input.GetKey(KeyCode.Escape))
                    OnClickCancel();
            }
        }
    }
    
    public void SetTitle(string str)
    {
        mTitle.text = str;
    }

    public void Show(string str, Action ok = null, Action cancel = null, float timeout = -1,
        int fontSize = 60, TextAnchor textAlignment = TextAnchor.MiddleCenter)
    {
        Debuger.Log("str.Length="+str.Length);
        // Length counts markup tags too. Messages of 55 characters or more drop to a fixed
        // 45-point font, while strings containing "color=" skip the length test and keep the
        // requested size.
        if (str.Length < 55 || str.Contains("color="))
        {
            mTitle.fontSize = fontSize;
        }
        else
        { 
            mTitle.fontSize = 45;
        }
        
        mTitle.alignment = textAlignment;

        if (TobRight != null)
        {
            // TobRight is shown only for messages containing this phrase and is hidden for all
            // others.
            if (str.Contains("购买一套"))
            {
                TobRight.gameObject.SetActive(true);

            }
            else
            {
                TobRight.gameObject.SetActive(false);
            }
        }
        // With no callbacks the message-only layout is used. With only ok, a timeout of exactly -1
        // shows the OK button; any other timeout shows no button and runs ok after auto-closing,
        // which happens only when timeout is positive. When cancel is given, the OK/Cancel layout
        // is used and a null ok leaves OK hidden.
        if (ok == null && cancel == null)
        {
            this.Show(str, timeout);
        }
        else if (cancel == null)
        {
            if (timeout == -1)
                Show(str, ok);
            else
                Show(str, timeout, ok);
        }
        else
        {
            Show(str, ok, cancel);
        }

        if (titleRoot)
        {
            // Awake hid the title root, and SetTitleRoot activates it one frame later.
            StartCoroutine(SetTitleRoot());
        }
    }

    void Show(string str, float timeout)
    {
        HideAll();
        this.gameObject.SetActive(true);
        if (mAniImage)
        {
            mAniImage.SetActive(true);
        }

        mTitle.text = str;
        // A zero or negative timeout leaves the prompt open with no button, so only Escape or a
        // direct Close can dismiss it.
        if (timeout > 0)
            StartCoroutine(WaitToClose(timeout, null));
    }

    void Show(string str, float timeout, Action ok)
    {
        HideAll();
        this.gameObject.SetActive(true);
        if (mAniImage)
        {
            mAniImage.SetActive(true);
        }

        mTitle.text = str;
        if (timeout > 0)
            StartCoroutine(WaitToClose(timeout, ok));
    }

    IEnumerator WaitToClose(float sec, Action action)
    {
        yield return new WaitForSeconds(sec);
        // Close runs before the callback, so action executes after the box is hidden and the
        // manager's isShow flag is cleared.
        Close();
        if (action != null)
            action();
    }

    void Show(string str, Action ok)
    {
        HideAll();
        this.gameObject.SetActive(true);
        mButtonOK.gameObject.SetActive(true);
        mTitle.text = str;
        // This layout sets only mOK; mCancel keeps whatever value it had.
        this.mOK = ok;
    }

    void Show(string str, Action ok, Action cancel)
    {
        HideAll();
        this.gameObject.SetActive(true);
        if (ok != null)
        {
            mButtonOK.gameObject.SetActive(true);
        }
        mButtonCancel.gameObject.SetActive(true);
        mTitle.text = str;
        // With a null ok, the previous mOK stays stored even though its button is hidden.
        if (ok != null)
        {
            this.mOK = ok;
        }
        this.mCancel = cancel;
    }

    private IEnumerator SetTitleRoot()
    {
        yield return null;
        titleRoot.gameObject.SetActive(true);
    }
    
    void OnClickOK()
    {
        // The callback runs after Close. StopAllCoroutines then cancels any pending WaitToClose,
        // and the click sound plays when the saved "soundOn" value is above 0, which defaults to
        // on if never saved.
        Close();
        if (mOK != null)
            mOK();
        StopAllCoroutines();
        if (PlayerPrefs.GetFloat("soundOn", 1) > 0)
        {
            Audio.PlayClickOk();
        }
    }

    void OnClickCancel()
    {
        Close();
        if (mCancel != null)
            mCancel();
        StopAllCoroutines();

        if (PlayerPrefs.GetFloat("soundOn", 1) > 0)
        {
            Audio.PlayClickOk();
        }
    }

    public void ShowWithToggle(string str, Action ok, string tip, TG tg = null)
    {
        HideAll();
        gameObject.SetActive(true);
        mButtonOK.gameObject.SetActive(true);
        mTitle.text = str;
        mToggleTip.text = tip;
        this.mOK = ok;
        if (tg == null)
        {
            mToggle.gameObject.SetActive(false);
        }
        else
        {
            mToggle.gameObject.SetActive(true);
            // isOn is reset before mTG is assigned, so a change from on to off here does not reach
            // the new tg.
            mToggle.isOn = false;
        }

        mTG = tg;
    }

    void OnToggle(bool b)
    {
        if (mTG != null)
            mTG.Invoke(b);
        GameTool.playBttonMus();
        
        Debuger.Log("yinyue音乐");

    }

    protected void HideAll()
    {
        mButtonOK.gameObject.SetActive(false);
        mButtonCancel.gameObject.SetActive(false);
        if (mAniImage)
        {
            mAniImage.SetActive(false);
        }
    }

    public void Close()
    {
        // CancelInvoke stops only Invoke calls on this behaviour; coroutines are stopped by the
        // click handlers or by deactivation.
        CancelInvoke();
        this.gameObject.SetActive(false);
        Scene curScene = SceneManager.GetActiveScene();
        Debuger.LogFormat("activeScene:{0} {1}", curScene.name, curScene.buildIndex);
        // The "entry" scene uses its own manager singleton; the isShow flag is cleared on the
        // manager that belongs to the active scene.
        if (curScene.name == "entry")
        {
            EntryPromptManager.Instance.isShow = false;
            
        }
            
        else
        {
            PromptManager.Instance.isShow = false;

        }

        Destroy(this.gameObject);
    }

    void Awake()
    {
        if (mToggle)
        {
            mToggle.gameObject.SetActive(false);
        }

        if (titleRoot)
        {
            titleRoot.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Listeners are added on each enable and all are removed on disable, so every activation
        // binds one handler per control.
        mButtonOK.onClick.AddListener(OnClickOK);
        mButtonCancel.onClick.AddListener(OnClickCancel);
        if (mToggle)
        {
            mToggle.onValueChanged.AddListener(OnToggle);
        }
    }

    void OnDisable()
    {
        mButtonOK.onClick.RemoveAllListeners();
        mButtonCancel.onClick.RemoveAllListeners();
        if (mToggle)
        {
            mToggle.onValueChanged.RemoveAllListeners();
        }
    }
}
