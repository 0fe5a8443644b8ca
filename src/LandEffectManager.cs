/*
 * Shows land effects from a pool. Each ShowLandEffectMsg places a pooled LandEffectView at the
 * canvas position of the message's land index. The view's completion callback returns it to the
 * pool, which Start creates.
 */
using UnityEngine;
using CoreFramework;
public class LandEffectManager : MonoBehaviour
{
    public GameObject landEffectPrefab;

    public Utils.ObjPool<LandEffectView> effectObjPool;
    private void ShowEffect(ShowLandEffectMsg msg)
    {
        Vector2 pos = MonoSingleton<LandManager>.Instance.GetCanvasPosByLandIndex(msg.landindex, Vector2.zero);
        LandEffectView view = effectObjPool.GetElement();
        view.Init(pos, 200, msg.type, msg.count,()=> {
            effectObjPool.CacheToBackEnd(view);
        });
    }
    void Start()
    {
        effectObjPool = new Utils.ObjPool<LandEffectView>(landEffectPrefab, transform);
    }

    void OnEnable()
    {
        TMessage.AddListener<ShowLandEffectMsg>(ShowEffect);
    }

    void OnDisable()
    {
        TMessage.RemoveListener<ShowLandEffectMsg>(ShowEffect);
    }

}
