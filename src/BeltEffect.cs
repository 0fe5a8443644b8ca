/*
 * Plays an intro animation. A title pops in with an overshoot scale. At the same time, each belt
 * point image is reset to opaque white and moved along its own Catmull-Rom path, and then all the
 * points fade out. Belt points are the children of beltRoot, matched by index to the children of
 * beltPathRoot, whose own children supply the waypoints. Both collections are built lazily on
 * first use and then cached, and ShowEffect runs the whole sequence as a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 许愿前的动画 
/// </summary>
public class BeltEffect : MonoBehaviour
{
    public Transform beltRoot;
    public Transform beltPathRoot;
    public Transform titleTrans;
    public Transform titleTextTrans;
    private List<Transform> _beltPoints;
    /// <summary>
    /// Built once from beltRoot's direct children in hierarchy order, so later changes to the
    /// hierarchy are not picked up.
    /// </summary>
    private List<Transform> beltPoints
    {
        get {
            if (_beltPoints == null)
            {
                _beltPoints = new List<Transform>();
                foreach (Transform child in beltRoot)
                {
                    _beltPoints.Add(child);
                }
            }
            return _beltPoints;
        }
    }

    private Dictionary<Transform, List<Vector3>> _pointPathMap;
    /// <summary>
    /// The i-th child of beltPathRoot maps to beltPoints[i], so beltRoot needs at least as many
    /// children as beltPathRoot or the index throws. Each waypoint's x is divided by 0.8; for
    /// example, local x 4 becomes 5, while y and z are kept.
    /// </summary>
    private Dictionary<Transform, List<Vector3>> pointPathMap
    {
        get {
            if (_pointPathMap == null)
            {
                _pointPathMap = new Dictionary<Transform, List<Vector3>>();
                int i = 0;
                foreach (Transform child in beltPathRoot)
                {
                    List<Vector3> vecList = new List<Vector3>();
                    foreach (Transform p in child)
                    {
                        Vector3 targetPos = p.localPosition;
                        float height = 0.8f;
                        Vector3 v = new Vector3(targetPos.x / height, targetPos.y, targetPos.z);
                        vecList.Add(v);
                    }
                    _pointPathMap.Add(beltPoints[i], vecList);
                    i++;
                }
            }
            return _pointPathMap;
        }
    }

    private float effectDuration = 3;
    public void ShowEffect()
    {
        StartCoroutine(ShowEffectInner());
    }

    private IEnumerator ShowEffectInner()
    {
        titleTrans.localScale = Vector3.zero;
        titleTextTrans.localScale = Vector3.zero;
        titleTrans.DOScale(new Vector3(1.1f, 1.1f, 1), 0.3f).OnComplete(delegate
        {
            titleTrans.DOScale(Vector3.one, 0.2f);
            titleTextTrans.DOScale(new Vector3(1.08f, 1.08f, 1), 0.3f).OnComplete(delegate
            {
                titleTextTrans.DOScale(Vector3.one, 0.2f);
            });
        });



        foreach (KeyValuePair<Transform, List<Vector3>> kvPair in pointPathMap)
        {
            Image i = kvPair.Key.GetComponent<Image>();
            i.color = Color.white;
            // Snaps the point to its first, unshifted waypoint before the path tween starts.
            kvPair.Key.localPosition = kvPair.Value[0];

            List<Vector3> v3List = new List<Vector3>();
            foreach (Vector3 v3 in kvPair.Value)
            {
                // Shifts each waypoint up by beltPathRoot's local y; for example, a waypoint at y
                // 2 with the root at y 10 becomes y 12.
                v3List.Add(VectorHelper.SetOffset(v3, new Vector2(0, beltPathRoot.localPosition.y)));
            }
            kvPair.Key.DOLocalPath(v3List.ToArray(), effectDuration, PathType.CatmullRom, PathMode.Full3D, 10);
        }

        // With a 3-second path, the fade starts after 2 seconds and lasts 0.5, so the points fade
        // out while still moving.
        yield return Utils.Yield.GetYieldForSeconds(effectDuration - 1);

        //fade out
        foreach (KeyValuePair<Transform, List<Vector3>> kvPair in pointPathMap)
        {
            Image i = kvPair.Key.GetComponent<Image>();
            i.DOColor(new Color(1, 1, 1, 0), 0.5f);
        }
    }
}
