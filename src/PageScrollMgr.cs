/*
 * Controls a paged horizontal list. It wires the left and right buttons to PageScrollView's page
 * steps while enabled, and once shown it polls the scroll position every 0.2 seconds to hide
 * whichever button would move past the first or last page. Subclasses can override showPageNavBtns
 * to keep both buttons hidden.
 */
using System.Collections;
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;


public class PageScrollMgr : UIViewController
{
    public PageScrollView pageScrollView;
    public Button leftBtn;
    public Button rightBtn;
    public GameObject prefab;
    public Transform itemRoot;
    protected bool refreshLeftRightBtnRunning = false;

    protected virtual bool showPageNavBtns
    {
        get { return true; }
    }

    public override void Show()
    {
        // Both buttons start hidden; the polling coroutine reveals them no earlier than its first
        // 0.2-second tick.
        leftBtn.gameObject.SetActive(false);
        rightBtn.gameObject.SetActive(false);
        // The loop never ends by itself; it runs until this behaviour's coroutines are stopped or
        // the object is deactivated.
        StartCoroutine(RefreshLeftRightBtn());
        base.Show();
    }

    protected IEnumerator RefreshLeftRightBtn()
    {
        refreshLeftRightBtnRunning = true;
        while (true)
        {
            yield return Utils.Yield.GetYieldForSeconds(0.2f);
            if (showPageNavBtns)
            {
                if (pageScrollView.CheckReachLeft())
                    leftBtn.gameObject.SetActive(false);
                else
                    leftBtn.gameObject.SetActive(true);
                if (pageScrollView.CheckReachRight())
                    rightBtn.gameObject.SetActive(false);
                else
                    rightBtn.gameObject.SetActive(true);
            }
            else if (leftBtn.gameObject.activeSelf || rightBtn.gameObject.activeSelf)
            {
                // When the buttons must stay hidden they are deactivated only if one is currently
                // active, avoiding SetActive calls on every tick.
                leftBtn.gameObject.SetActive(false);
                rightBtn.gameObject.SetActive(false);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Listeners are added here and removed in OnDisable with the same method groups, keeping
        // the pairs matched across enable cycles.
        AddButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        AddButtonListener(rightBtn, pageScrollView.BtnRightGo);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        RemoveButtonListener(rightBtn, pageScrollView.BtnRightGo);
    }
}
