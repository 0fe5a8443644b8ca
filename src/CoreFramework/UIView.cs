/*
 * A view that is drawn from a model or from a plain data object.
 */
namespace CoreFramework
{
    public class UIView : ViewBase
    {
        public virtual void UpdateView(object data)
        {
        }
    }
}
