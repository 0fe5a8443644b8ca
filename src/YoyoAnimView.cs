/*
 * Runs looping back-and-forth tweens on this object: a fade of its sprite, image or text, a size
 * pulse and a z-rotation swing, each switched on by giving its field a value other than -1.
 * StartEffe kills any running tweens and rebuilds the chosen ones, either when the component is
 * enabled with autoRun set or when called directly; disabling kills them, and Pause only freezes
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class YoyoAnimView : MonoBehaviour
{
    public bool isUI;
    public float spinR;
    public float duration;
    public Vector3 defaultPos;
    /// <summary>
    /// A value of -1 disables each effect; with alpha 0.3 and duration 0.5 the color fades from
    /// opaque to 0.3 in half a second, then back, forever.
    /// </summary>
    public float alpha = -1;
    public float scale = -1;
    public float spinVel = -1;
    public float rotation = -1;
    public bool autoRun = false;

    Tweener tw1, tw2, tw3;
    SpriteRenderer sr;
    Image img;
    Text text;
    bool isSpin;
    float angle;

    RectTransform _rt;
    RectTransform rt
    {
        get
        {
            if (!_rt)
            {
                _rt = transform as RectTransform;
            }
            return _rt;
        }
    }
    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        text = GetComponent<Text>();
        img = GetComponent<Image>();
    }

    void OnEnable()
    {
        if (autoRun) StartEffe();
    }

    void OnDisable()
    {
        StopEffect();
    }

    public void StartEffe()
    {
        // Killing first keeps repeated calls from stacking tweens on the same property.
        StopEffect();
        if(alpha != -1)
        {
            // Only the first one found of sprite, image and text is faded.
            if(sr != null)
            {
                sr.color = Color.white;
                tw1 = sr.DOColor(new Color(1, 1, 1, alpha), duration).SetLoops(-1, LoopType.Yoyo);
            }
            else if(img != null)
            {
                img.color = Color.white;
                tw1 = img.DOColor(new Color(1, 1, 1, alpha), duration).SetLoops(-1, LoopType.Yoyo);
            }
            else if(text != null)
            {
                text.color = Color.white;
                tw1 = text.DOColor(new Color(1, 1, 1, alpha), duration).SetLoops(-1, LoopType.Yoyo);
            }
        }
        if (scale != -1)
        {
            // Resetting first makes every pulse start at scale one and swing to scale.
            transform.localScale = Vector3.one;
            if (isUI)
            {
                RectTransform rt = transform as RectTransform;
                tw2 = rt.DOScale(Vector3.one * scale, duration).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                tw2 = transform.DOScale(scale, duration).SetLoops(-1, LoopType.Yoyo);
            }

        }
        if (rotation != -1)
        {
            // Rotation swings from identity to rotation degrees about z, so 15 goes from 0 to 15
            // and back.
            transform.rotation = Quaternion.identity;
            if (isUI)
            {
                tw3 = (transform as RectTransform).DORotate(new Vector3(0, 0, 1) * rotation, duration).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                tw3 = transform.DORotate(new Vector3(0, 0, 1) * rotation, duration).SetLoops(-1, LoopType.Yoyo);
            }
        }
        if(spinVel != -1)
        {
            transform.localPosition = defaultPos + new Vector3(spinR, 0, 0);
            isSpin = true;
            angle = 0;
        }
        // Only these three tweens are started.
        if (tw1 != null) tw1.Play();
        if (tw2 != null) tw2.Play();
        if (tw3 != null) tw3.Play();
    }

    void FixedUpdate()
    {
        
    }

    public void StopEffect()
    {
        KillTween(tw1);
        KillTween(tw2);
        KillTween(tw3);
        tw1 = tw2 = tw3 = null;
    }

    public void Pause()
    {
        if (tw1 != null)
            tw1.Pause();
        if (tw2 != null)
            tw2.Pause();
        if (tw3 != null)
            tw3.Pause();
    }

    void KillTween(Tweener tw)
    {
        if (tw != null)
        {
            tw.Kill();
            tw = null;
        }
    }
}
