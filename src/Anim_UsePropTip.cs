/*
 * When enabled, moves this view onto the prop button and swaps the hand image between two sprites
 * every 0.2 seconds in an endless coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DoozyUI;

public class Anim_UsePropTip : CoreFramework.UIView
{
    public Image handImg;
    public Image arrowImg;

    public Transform propBtnTrans;
    protected override void OnEnable()
    {
        StartCoroutine(StartAnim());
    }
    IEnumerator StartAnim()
    {
        // The position is copied once per enable, so later moves of the button are not followed.
        transform.position = propBtnTrans.position;
        while (true)
        {
            SetSprite(handImg, "AR_Frame_s");
            yield return Utils.Yield.GetYieldForSeconds(0.2f);
            SetSprite(handImg, "AR_Frame_s2");
            yield return Utils.Yield.GetYieldForSeconds(0.2f);
        }
    }
}
