/*
 * A view of which the scene holds one, reached through Instance. Awake records it; before that,
 * Instance looks it up in the scene.
 */
namespace CoreFramework
{
    public class UIViewSingleton<T> : ViewBase where T : UIViewSingleton<T>
    {
        protected static T _instance;

        public static T Instance => _instance ? _instance : _instance = FindObjectOfType<T>();

        protected override void Awake()
        {
            _instance = (T)this;
        }
    }
}
