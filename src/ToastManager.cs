/*
 * Shows short text toasts taken from one of two object pools, one per orientation, each parented
 * under its own root. Awake creates the pools and sets the singleton instance, so Show only works
 * after Awake; the format and localized helpers both end in a landscape Show.
 */
using UnityEngine;
using System.Collections.Generic;
using static Utils;
using CoreFramework;

public enum TOAST_TYPE {
	landscape,
	portrait
}

public class ToastManager : UIViewSingleton<ToastManager> {
	public GameObject landscapePrefab;
	public GameObject portraitPrefab;
    public GameObject LandBubblePrefab;

    public Transform l_root;
	public Transform p_root;

    public Dictionary<int, int> _dicLand;

    private ObjPool<ToastView> l_objPool;
	private ObjPool<ToastView> p_objPool;
    private ObjPool<LandBubbleView> l_BubbleRoot;


    private ToastView currentToastView;
    private LandBubbleView currentLandButtleView;

    protected override void Awake() {
        _dicLand = new Dictionary<int, int>();
        _instance = this;
		l_objPool = new ObjPool<ToastView> (landscapePrefab, l_root);
		p_objPool = new ObjPool<ToastView> (portraitPrefab, p_root);
        l_BubbleRoot = new ObjPool<LandBubbleView>(LandBubblePrefab, l_root);
    }

	public void Show(string str,TOAST_TYPE type = TOAST_TYPE.landscape,bool isSend = false) {
		// Moving to the last sibling makes the toast draw over the other UI under the same parent.
		transform.SetAsLastSibling ();
		if (type == TOAST_TYPE.landscape) {
			currentToastView = l_objPool.GetElement (false);
		} else {
			currentToastView = p_objPool.GetElement (false);
		}
		currentToastView.Show (str,type, isSend);
	}

    public void LandBubbleShow(int landIndex) {
        
    }

    /// <summary>
    /// Only the most recent toast is destroyed rather than returned to its pool, and the check is
    /// false once that object is already destroyed.
    /// </summary>
    public void Hide() {
		if (currentToastView) {
			Destroy (currentToastView.gameObject);
		}
	}

	public void ShowFormat(string format,params object[] args) {
		Show(string.Format(format, args), TOAST_TYPE.landscape,false);
	}

	public void ShowLocalizedText(string localizedKey) {
		Show (Singleton<LocalizationConfig>.Instance.GetStringByName(localizedKey), TOAST_TYPE.landscape,false);
	}

}
