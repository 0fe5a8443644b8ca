/*
 * Shows short text toasts using pooled ARToastView instances cloned from prefab under this
 * transform. Awake must run before any Show call, because it sets the singleton instance and
 * creates the pool.
 */
using CoreFramework;
using UnityEngine;
using static Utils;

public class ARToastManager : UIViewSingleton<ARToastManager>
{
    public GameObject prefab;

    private ObjPool<ARToastView> objPool;

    protected override void Awake()
    {
        _instance = this;
        objPool = new ObjPool<ARToastView>(prefab, transform);
    }

    public void Show(string str)
    {
        ARToastView it = objPool.GetElement(false);
        it.Show(str);
    }

    public void ShowFormat(string format, params object[] args)
    {
        Show(string.Format(format, args));
    }

    public void ShowLocalizedText(string localizedKey)
    {
        Show(LocalizationConfig.Instance.GetStringByName(localizedKey));
    }
}
