/*
 * Refreshes the GiveSkinItem view. On deletion it unbinds, removes its GameObject from the
 * enclosing PageScrollView's itemList, re-initialises that scroll view and hides itself.
 */
using CoreFramework;
using UnityEngine;
using static Utils;

public class GiveSkinController : Controller {
    PageScrollView _pageScrollView;

    /// <summary>
    /// Caches the PageScrollView three parents up on first lookup. A null result is not cached, so
    /// the next call retries.
    /// </summary>
    PageScrollView pageScrollView {
        get {
            if (_pageScrollView == null) {
                if (transform == null) {
                    return null;
                }
                _pageScrollView = transform.parent.parent.parent.GetComponent<PageScrollView>();
            }
            return _pageScrollView;
        }
    }

    protected override void OnModelChanged(NotifyViewType type) {
        ViewInstance<GiveSkinItem>().UpdateView(model, type);
    }


    protected override void OnModelDelete() {
        Debuger.Log("GiveSkinController onModelDelete");
        UnBindModel();
        if (pageScrollView != null) {
            pageScrollView.itemList.Remove(this.gameObject);
            // Init(false) runs after the removal, so it works on the shortened item list.
            pageScrollView.Init(false);
        }
        this.gameObject.SetActive(false);
    }

    public void SetModel() {
        OnModelDelete();
    }
}
