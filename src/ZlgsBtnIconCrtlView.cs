/*
 * Button that blinks two objects while the main view is shown and, when clicked, asks the current
 * activity through CheckZLGXInstalled whether an app is installed. Main-view messages restart the
 * blink loop and show the view, friend-farm messages hide it, and offline or login messages stop
 * all coroutines.
 */
using System.Collections;
using CoreFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ZlgsBtnIconCrtlView : UIViewController
{

    public GameObject zlwy1;
    public GameObject zlwy2;
    public SpriteClickListener zlgsBtn;
    private Coroutine changeIconRoutine;
    protected override void OnEnable()
    {
        zlgsBtn.OnSpriteClick += OnClickZlgs;
        AddListener<ShowMainViewMsg>(ShowContent);
        AddListener<ShowFriendFarmMsg>(HideContent);
        AddListener<ShowOfflineMsg>(OffineStopChangIcon);
        AddListener<ShowLoginViewMsg>(LoginStopChangIcon);
    }
    protected override void OnDisable()
    {
        zlgsBtn.OnSpriteClick -= OnClickZlgs;
        RemoveListener<ShowMainViewMsg>(ShowContent);
        RemoveListener<ShowFriendFarmMsg>(HideContent);
        RemoveListener<ShowOfflineMsg>(OffineStopChangIcon);
        RemoveListener<ShowLoginViewMsg>(LoginStopChangIcon);
    }
    /// <summary>
    /// Each object flips on its own every 0.5 s, so two objects in opposite states alternate and
    /// two in the same state blink together.
    /// </summary>
    IEnumerator ChangeIcon()
    {

        while (true)
        {
            zlwy1.SetActive(!zlwy1.gameObject.activeSelf);
            zlwy2.SetActive(!zlwy2.gameObject.activeSelf);
            yield return new WaitForSeconds(0.5f);
        }
    }
    public void OffineStopChangIcon(ShowOfflineMsg msg)
    {
        StopAllCoroutines();
        Debuger.Log("停止所有协成");
    }
    public void LoginStopChangIcon(ShowLoginViewMsg msg)
    {
        StopAllCoroutines();
        Debuger.Log("停止所有协成");
    }
    public void ShowContent(ShowMainViewMsg msg)
    {
        // Stops the earlier loop so repeated main-view messages never leave two loops flipping the
        // objects.
        if (changeIconRoutine != null)
        {
            StopCoroutine(changeIconRoutine);
        }
        changeIconRoutine = StartCoroutine(ChangeIcon());
        Show();
    }
    public void HideContent(ShowFriendFarmMsg msg)
    {
        Hide();
    }

    private void OnClickZlgs(PointerEventData data)
    {
        // The click sound always plays; the toast appears only when the check returns false.
        bool isInstall = ChangeWeb();
        GameTool.playBttonMus();
        if (!isInstall)
        {
            UIViewSingleton<ToastManager>.Instance.ShowFormat("请尽快安装app哦！");
        }
    }

    public static bool ChangeWeb()
    {
        bool IsInstall;
        IsInstall = Utils.currentActivity.Call<bool>("CheckZLGXInstalled");
        return IsInstall;
    }
}
