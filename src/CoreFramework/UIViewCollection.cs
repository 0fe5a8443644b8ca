/*
 * Holds the views under the UI root and switches pages: ShowOneView shows the page's view and hides
 * every other view in the collection. The login page is the LoginView and the home page the
 * MainView.
 */
using System.Collections.Generic;

namespace CoreFramework
{
    public class UIViewCollection : ViewBase
    {
        public List<UIViewController> _Collection = new List<UIViewController>();

        public void ShowOneView(PageModel page)
        {
            var pageView = page == PageModel.Login ? "LoginView" : "MainView";
            foreach (var view in _Collection.ToArray())
            {
                if (!view) continue;
                if (view.GetType().Name == pageView) view.Show();
                else view.Hide();
            }
        }
    }
}
