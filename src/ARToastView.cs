/*
 * Shows a text notice: after one frame the background is placed 5 units below the title and sized
 * 300 by 40 larger than it. After a further half second the view slides upward and fades to
 * transparent white over one second, then deactivates itself.
 */
using System.Collections;
using CoreFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toast view for show a notification on ui.
/// </summary>
public class ARToastView : UIView
{
    public Text mTitle;
    public Image bgImg;
    private RectTransform rt { get { return transform as RectTransform; } }
    Tweener tweener;
    private Color? bgColor, titleColor;

    public void Show(string str)
    {
        mTitle.text = str;
        // The first colors seen are cached and restored on each later Show, which undoes the fade
        // left by the previous run.
        if (!bgColor.HasValue) { bgColor = bgImg.color; titleColor = mTitle.color; }
        bgImg.color = bgColor.Value;
        mTitle.color = titleColor.Value;
        rt.anchoredPosition = Vector2.zero;
        StartCoroutine(ShowAnim(str));
    }

    IEnumerator ShowAnim(string str)
    {
        yield return null;
        bgImg.rectTransform.anchoredPosition = mTitle.rectTransform.anchoredPosition + new Vector2(0, -5f);
        bgImg.rectTransform.sizeDelta = mTitle.rectTransform.sizeDelta + new Vector2(300, 40f);

        yield return new WaitForSeconds(0.5f);
        tweener = rt.DOLocalMoveY(MonoSingleton<CanvasManager>.Instance.canvasScaler.referenceResolution.y / 2 + mTitle.rectTransform.rect.height + 20f, 1f).OnComplete(() => { gameObject.SetActive(false); });
        bgImg.DOColor(new Color(1, 1, 1, 0), 1f);
        mTitle.DOColor(new Color(1, 1, 1, 0), 1f);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Completing with callbacks runs the move tween's OnComplete, so the object still ends up
        // inactive.
        tweener?.Complete(true);
    }
}
