/*
 * Owner of a set of UIItemBase entries: an entry that is clicked or toggled becomes _CurrentSelect,
 * and drags on an entry are passed on to Drag.
 */
using UnityEngine;

namespace CoreFramework
{
    public class UIItemCollection : MonoBehaviour
    {
        public UIItemBase _CurrentSelect;

        public virtual void Drag(Vector2 delta)
        {
        }
    }
}
