/*
 * On Start, logs the curve's key count and each keyframe's time and value; objlist is not read
 * here.
 */
using UnityEngine;


public class mygame : MonoBehaviour
{

    public GameObject[] objlist;

    public AnimationCurve curve;

    private int length;

    private Keyframe[] keyframs;

    void GetValeCurve()
    {
        keyframs = curve.keys;
        length = curve.length;
        Debuger.Log(length + "       " + keyframs.Length);
        for (int i = 0; i < keyframs.Length; i++)
        {
            Debuger.Log(keyframs[i].time + "       " + keyframs[i].value);
        }
    }

    // Use this for initialization
    void Start()
    {
        GetValeCurve();
    }

}
