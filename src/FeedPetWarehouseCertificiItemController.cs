/*
 * Refreshes the FeedPet_WarehouseCertificiateItemView on each model change. On deletion it unbinds
 * the model and hides the GameObject, and SetModel runs that same deletion path on demand.
 */
using CoreFramework;
using UnityEngine;

public class FeedPetWarehouseCertificiItemController : Controller
{
    PageScrollView _pageScrollView;
    /// <summary>
    /// Looks up the PageScrollView three parents up and caches it on first success. It returns null
    /// when that ancestor has none, and the next call tries again.
    /// </summary>
    PageScrollView pageScrollView
    {
        get
        {
            if (_pageScrollView == null)
            {
                if (transform.parent.parent.parent.GetComponent<PageScrollView>()==null)
                    return null;
                _pageScrollView = transform.parent.parent.parent.GetComponent<PageScrollView>();
            }
            return _pageScrollView;
        }
    }

    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<FeedPet_WarehouseCertificiateItemView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        UnBindModel();
        this.gameObject.SetActive(false);
    }

    public void SetModel()
    {
        OnModelDelete();
    }
}
