// Stand-in for uTools (UI tween components): uTweener and the uTweenAlpha/Position/Rotation/Scale components the
// project carries (uTweenAlpha fades the graphics under its object). Enabling a tween plays it once: after delay its value goes from `from` to `to` over duration,
// then the component disables itself.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    public class uTweener : MonoBehaviour
    {
        public float delay;
        public float duration = 1f;
        float time;

        void OnEnable() => time = 0;

        void Update()
        {
            time += Time.deltaTime;
            if (time < delay) return;
            var factor = duration > 0 ? Math.Min((time - delay) / duration, 1f) : 1f;
            OnUpdate(factor);
            if (factor >= 1) enabled = false;
        }

        protected virtual void OnUpdate(float factor) { }
        protected static Vector3 Lerp(Vector3 a, Vector3 b, float f) => a + (b - a) * f;
    }

    public class uTweenAlpha : uTweener
    {
        public float from = 1, to = 1;
        protected override void OnUpdate(float factor)
        {
            var alpha = from + (to - from) * factor;
            foreach (var g in GetComponentsInChildren<Graphic>()) { var c = g.color; c.a = alpha; g.color = c; }
        }
    }

    public class uTweenPosition : uTweener
    {
        public Vector3 from, to;
        protected override void OnUpdate(float factor) => transform.localPosition = Lerp(from, to, factor);
    }

    public class uTweenRotation : uTweener
    {
        public Vector3 from, to;
        protected override void OnUpdate(float factor) => transform.localEulerAngles = Lerp(from, to, factor);
    }

    public class uTweenScale : uTweener
    {
        public Vector3 from = Vector3.one, to = Vector3.one;
        protected override void OnUpdate(float factor) => transform.localScale = Lerp(from, to, factor);
    }
}
