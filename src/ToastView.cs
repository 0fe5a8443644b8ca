/*
 * Toast popup: Show sets text and colors, then ShowAnim sizes the background to the text, raises
 * the toast, fades it and deactivates it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FRIDAY.Debuger;

public class ToastView : CoreFramework.UIView
{
    public Text mTitle;
    public Image bgImg;
    private RectTransform _rt;
    private Tweener tweener0;
    RectTransform rt
    {
        get
        {
            if (!_rt)
                _rt = transform as RectTransform;
            return _rt;
        }
    }
    Camera landScapeCam
    {
        get
        {
            return Camera.main;
        }
    }
    Camera protraitCam
    {
        get
        {
            return GameObject.FindWithTag("perspectCam").GetComponent<Camera>();
        }
    }
	public void Show(string str, TOAST_TYPE toastType = TOAST_TYPE.landscape, bool isSend = false)
    {
        // Resets position and opacity, which the previous run moved and faded.
        rt.anchoredPosition = new Vector2(0, 0);
        mTitle.text = str;
        mTitle.color = Color.white;
        bgImg.color = new Color(1, 1, 1, 0.7f);
        StartCoroutine(ShowAnim(str, toastType, isSend));
    }

	IEnumerator ShowAnim(string str, TOAST_TYPE type, bool send = false)
    {

        // One frame after the text is set, the background is sized 300 wider and 40 taller than
        // the title and placed 5 below it.
        yield return null;
        bgImg.rectTransform.anchoredPosition = mTitle.rectTransform.anchoredPosition + new Vector2(0, -5);
        bgImg.rectTransform.sizeDelta = mTitle.rectTransform.sizeDelta + new Vector2(300, 40);
        yield return new WaitForSeconds(0.5f);
        Vector3 vtr3 = Vector3.zero;
        // In landscape, the target Y is the main camera's world point at 80% of screen height, or
        // 70% when send is set. Any other type uses a fixed 2300.
        if (type == TOAST_TYPE.landscape)
        {
            if (!send)
                vtr3 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height * 0.8f, 10));
            else vtr3 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height * 0.7f, 10));
        }
        else vtr3 = new Vector3(0, 2300, 0);
        Debuger.LogFormat("ScreenWid:{0} ScreenHieght:{1}  targetY:{2} ", Screen.width, Screen.height, vtr3);
        tweener0 = rt.DOMoveY(vtr3.y, 1.5f).OnComplete(() => { });
        // The rise takes 1.5 s, fading starts 3.5 s after the rise begins and lasts 1 s, and then
        // the object is deactivated.
        yield return new WaitForSeconds(3.5f);
        bgImg.DOColor(new Color(1, 1, 1, 0), 1f).SetEase(Ease.InQuad);
        mTitle.DOColor(new Color(1, 1, 1, 0), 1f).SetEase(Ease.InQuad);
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Completing the move snaps a disabled toast to its target instead of leaving it
        // mid-tween.
        tweener0?.Complete(true);
    }
}
