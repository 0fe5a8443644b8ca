/*
 * Declares an empty MonoBehaviour component that has only a parameterless constructor.
 */
using KBEngine;
using UnityEngine;
using DG.Tweening;
using Cache;
using KBEngine.Config;
using CString;

public class BuglyMgr : MonoBehaviour {
    public BuglyMgr() {
    }
}
