/*
 * Repeats an attention effect on a UI element. While open, a coroutine plays the position tween,
 * snaps back to the remembered local position, plays the rotation tween, resets rotation, waits a
 * second and repeats. OpenTween starts it only once per opening, CloseTween stops it and restores
 * the pose, and the Space key toggles between the two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using uTools;

public class uieffectController : MonoBehaviour {

    public uTweener uTweenPosition;
    public uTweener uTweenRotation;
    bool isOpen = false;

    Vector3 transpos= Vector3.zero;

    IEnumerator ChangeUTween()
    {
        // The first opening records the resting position. A position of exactly zero counts as
        // unrecorded and is read again on the next opening.
        if (transpos == Vector3.zero)
        { transpos = this.transform.localPosition; }
        isOpen = true;
        while (true)
        {
            uTweenPosition.enabled = true;
            // The position tween stays enabled for twice its duration plus 0.5 seconds; with a
            // duration of 0.3 that is 1.1 seconds before it is switched off.
            yield return Utils.Yield.GetYieldForSeconds(uTweenPosition.duration * 2 + 0.5f);
            uTweenPosition.enabled = false;
            transform.rectTransform().localPosition = transpos;
            yield return Utils.Yield.GetYieldForSeconds(0.1f);
            uTweenRotation.enabled = true;
            yield return Utils.Yield.GetYieldForSeconds(uTweenRotation.duration);
            uTweenRotation.enabled = false;
            transform.rectTransform().localEulerAngles = Vector3.zero;

            yield return Utils.Yield.GetYieldForSeconds(1f);
        }
    }

    public void OpenTween()
    {
        Debug.Log("openTween"+ gameObject.activeInHierarchy+!isOpen);
        // StartCoroutine runs the coroutine up to its first yield at once, which sets isOpen, so a
        // second OpenTween cannot start a parallel loop.
        if (gameObject.activeInHierarchy && !isOpen)
        {
                Debug.Log("openTween1");
            StartCoroutine(ChangeUTween());
        }
    }

    public void CloseTween()
    {
        Debuger.Log("CloseTween");
        if (isOpen)
        {
            // Position is restored only when a loop was opened, since transpos may still be zero
            // before that; rotation is reset in every case.
            transform.rectTransform().localPosition = transpos;
        }
        isOpen = false;
        StopAllCoroutines();
        uTweenPosition.enabled = false;
        uTweenRotation.enabled = false;
        transform.rectTransform().localEulerAngles = Vector3.zero;
               
    }

    private void OnDisable()
    {
        // Disabling ends the effect, so the element does not stay offset partway through a tween.
        CloseTween();
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (!isOpen)
            {
                OpenTween();
            }
            else
            {
                CloseTween();
            }
        }
    }
}
