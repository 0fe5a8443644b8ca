/*
 * Gives a component class one shared instance. Subclasses declare their own Awake, so Instance
 * finds the object lazily: the one in the scene, or else a new GameObject carrying T. Setting
 * Instance (null, say) makes the next read look again.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
        set { _instance = value; }
    }
}
