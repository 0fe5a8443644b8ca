/*
 * A view with its own close button, which hides it while the view is enabled. A subclass that
 * overrides OnEnable/OnDisable without calling base wires the button itself.
 */
using UnityEngine.UI;

namespace CoreFramework
{
    public class UIViewControllerWithCloseBtn : UIViewController
    {
        public Button closeBtn;

        protected override void OnEnable()
        {
            base.OnEnable();
            AddButtonListener(closeBtn, Hide);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveButtonListener(closeBtn, Hide);
        }
    }
}
