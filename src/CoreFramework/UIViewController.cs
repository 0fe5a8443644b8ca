/*
 * A panel or list entry that is shown and hidden. Show and Hide keep the GameObject active, because
 * the views add their message listeners in OnEnable and a hidden view must still hear the message
 * that shows it again: Show sets isShow (activating the object if it is inactive) and Hide clears
 * it. A view starts hidden. Views keep their visuals under content.
 */
using UnityEngine;

namespace CoreFramework
{
    public class UIViewController : ViewBase
    {
        public GameObject content;

        public bool isShow;

        public virtual void InitUi()
        {
        }

        public virtual void Show()
        {
            isShow = true;
            if (!gameObject.activeSelf) gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            isShow = false;
        }
    }
}
