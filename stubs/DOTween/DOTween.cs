// Stand-in for DOTween (namespace DG.Tweening): the tweens, settings and shortcut extensions the project calls.
// A tween captures its start value on its first update, moves its value over its duration on the frame clock
// (Time.deltaTime, driven by a hidden "[DOTween]" updater object), then fires OnComplete and is killed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core { }
namespace DG.Tweening.Plugins.Options { }

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad }
    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public class TweenParams
    {
        internal int loops = 1; internal LoopType loopType; internal Ease ease = Ease.OutQuad;
        public TweenParams SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public TweenParams SetEase(Ease ease) { this.ease = ease; return this; }
    }

    public class Tweener
    {
        internal readonly object target;
        internal bool killed, playing = true;
        readonly float duration;
        readonly Func<Action<float>> startup; // captures the start value and returns the setter of the eased progress
        Action<float> apply;
        float elapsed;
        int loops = 1; LoopType loopType; Ease ease = Ease.OutQuad;
        Action onComplete, onUpdate, onStart, onPause;
        internal Action<int> onWaypointChange;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target; this.duration = duration; this.startup = startup;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public Tweener SetAs(TweenParams p) { loops = p.loops; loopType = p.loopType; ease = p.ease; return this; }
        public Tweener OnComplete(Action a) { onComplete = a; return this; }
        public Tweener OnUpdate(Action a) { onUpdate = a; return this; }
        public Tweener OnStart(Action a) { onStart = a; return this; }
        public Tweener OnPause(Action a) { onPause = a; return this; }
        public Tweener OnWaypointChange(Action<int> a) { onWaypointChange = a; return this; }

        /// <summary>Yielded from a coroutine: waits until the tween is complete or killed.</summary>
        public IEnumerator WaitForCompletion() { while (!killed) yield return null; }

        public void Pause() { if (playing && !killed) { playing = false; onPause?.Invoke(); } }

        /// <summary>Sends the tween to its end value and kills it; no effect on infinite loops.</summary>
        public void Complete(bool withCallbacks = false)
        {
            if (killed || loops < 0) return;
            Startup(); elapsed = duration * loops; Apply(); killed = true;
            if (withCallbacks) onComplete?.Invoke();
        }

        internal void Goto(float to, bool andPlay) { if (killed) return; Startup(); elapsed = to; Apply(); playing = andPlay; }

        internal void Update(float dt)
        {
            if (!playing) return;
            if (target is UnityEngine.Object o && o == null) { killed = true; return; } // the target was destroyed
            bool first = apply == null;
            Startup();
            if (first) onStart?.Invoke();
            elapsed += dt;
            bool done = loops >= 0 && elapsed >= duration * loops;
            if (done) elapsed = duration * loops;
            Apply();
            onUpdate?.Invoke();
            if (done) { killed = true; onComplete?.Invoke(); }
        }

        void Startup() { if (apply == null) apply = startup(); }

        void Apply()
        {
            float t = 1;
            if (duration > 0)
            {
                int loop = (int)(elapsed / duration);
                t = elapsed / duration - loop;
                if (loops >= 0 && loop >= loops) { loop = loops - 1; t = 1; }
                if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            }
            apply(ease == Ease.Linear ? t : ease == Ease.InQuad ? t * t : t * (2 - t));
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (completing it first if asked); as in DOTween, a null tween is left alone.</summary>
        public static void Kill(this Tweener t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.Complete(true);
            t.killed = true;
        }

        public static Tweener Play(this Tweener t) { t.playing = true; return t; }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        static DOTweenComponent updater;

        /// <summary>
        /// The recycleAllByDefault argument is ignored here, so tweens are never recycled; in
        /// DOTween, passing true turns on recycling of tweens by default.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null) => EnsureUpdater();

        internal static void Add(Tweener t) { EnsureUpdater(); tweens.Add(t); }

        static void EnsureUpdater()
        {
            if (updater != null) return;
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            updater = go.AddComponent<DOTweenComponent>();
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                try { t.Update(dt); }
                catch (Exception e) { t.killed = true; Debug.LogError("DOTween: a tween's callback threw: " + e); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static int Each(Predicate<Tweener> match, Action<Tweener> act)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (!t.killed && match(t)) { act(t); n++; }
            return n;
        }

        public static int PlayAll() => Each(t => !t.playing, t => t.playing = true);
        public static int CompleteAll() => Each(t => true, t => t.Complete());
        /// <summary>Kills the tweens whose target is targetOrId.</summary>
        public static int Kill(object targetOrId, bool complete = false) => Each(t => t.target == targetOrId, t => t.Kill(complete));

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration) =>
            new Tweener(null, duration, () => p => setter(startValue + (endValue - startValue) * p));
    }

    /// <summary>The hidden updater: steps every tween once a frame; when it is destroyed the tweens go with it.</summary>
    class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Step(Time.deltaTime);
        void OnDestroy() => DOTween.tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        static Tweener Tw(object target, float duration, Func<Action<float>> startup) => new Tweener(target, duration, startup);
        static float Lerp(float a, float b, float p, bool snap = false) { var v = a + (b - a) * p; return snap ? (float)Math.Round(v) : v; }
        static Vector3 Lerp(Vector3 a, Vector3 b, float p, bool snap = false) =>
            new Vector3(Lerp(a.x, b.x, p, snap), Lerp(a.y, b.y, p, snap), Lerp(a.z, b.z, p, snap));
        static Color Lerp(Color a, Color b, float p) => new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));
        static float Shortest(float from, float to) => from + ((to - from) % 360 + 540) % 360 - 180;

        public static Tweener DOMoveY(this Transform t, float y, float duration, bool snapping = false) =>
            Tw(t, duration, () => { var s = t.position.y; return p => { var v = t.position; v.y = Lerp(s, y, p, snapping); t.position = v; }; });
        public static Tweener DOLocalMoveY(this Transform t, float y, float duration, bool snapping = false) =>
            Tw(t, duration, () => { var s = t.localPosition.y; return p => { var v = t.localPosition; v.y = Lerp(s, y, p, snapping); t.localPosition = v; }; });
        public static Tweener DOLocalMoveX(this Transform t, float x, float duration, bool snapping = false) =>
            Tw(t, duration, () => { var s = t.localPosition.x; return p => { var v = t.localPosition; v.x = Lerp(s, x, p, snapping); t.localPosition = v; }; });
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            Tw(t, duration, () => { var s = t.localPosition; return p => t.localPosition = Lerp(s, end, p, snapping); });
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            Tw(t, duration, () => { var s = t.localScale; return p => t.localScale = Lerp(s, end, p); });
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Tw(t, duration, () => { var s = t.eulerAngles; var e = EndAngles(s, end, mode); return p => t.eulerAngles = Lerp(s, e, p); });
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Tw(t, duration, () => { var s = t.localEulerAngles; var e = EndAngles(s, end, mode); return p => t.localEulerAngles = Lerp(s, e, p); });
        static Vector3 EndAngles(Vector3 s, Vector3 end, RotateMode mode) =>
            mode == RotateMode.FastBeyond360 ? end : new Vector3(Shortest(s.x, end.x), Shortest(s.y, end.y), Shortest(s.z, end.z));

        /// <summary>Turns the transform's forward axis towards a world point (world up, no roll).</summary>
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration) =>
            Tw(t, duration, () =>
            {
                var s = t.eulerAngles; var d = towards - t.position;
                var pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
                var e = EndAngles(s, new Vector3((float)pitch, (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0), RotateMode.Fast);
                return p => t.eulerAngles = Lerp(s, e, p);
            });

        /// <summary>Moves along [start position] + path at constant speed (Linear or Catmull-Rom segments).
        /// OnWaypointChange(i) fires when path[i] is passed and the move goes on towards path[i + 1].</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10) =>
            PathTween(t, duration, pathType, () => t.position, v => t.position = v, path);
        /// <summary>
        /// The pathMode and resolution arguments of both path methods are ignored in this stub. In
        /// DOTween, resolution sets how many subdivisions each waypoint gets on a Catmull-Rom path.
        /// </summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10) =>
            PathTween(t, duration, pathType, () => t.localPosition, v => t.localPosition = v, path);

        static Tweener PathTween(Transform t, float duration, PathType type, Func<Vector3> get, Action<Vector3> set, Vector3[] path)
        {
            Tweener tw = null;
            tw = Tw(t, duration, () =>
            {
                var pts = new List<Vector3> { get() }; pts.AddRange(path);
                var len = new float[pts.Count - 1]; float total = 0;
                for (int i = 0; i < len.Length; i++) total += len[i] = Vector3.Distance(pts[i], pts[i + 1]);
                int seg = 0;
                return p =>
                {
                    if (len.Length == 0) return;
                    int i = 0; float at = p * total;
                    while (i < len.Length - 1 && at > len[i]) at -= len[i++];
                    float u = len[i] > 0 ? Math.Min(at / len[i], 1) : 1;
                    Vector3 p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, pts.Count - 1)];
                    set(type == PathType.Linear ? Lerp(p1, p2, u)
                        : p1 + ((p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + ((p1 - p2) * 3 + p3 - p0) * (u * u * u)) * 0.5f);
                    while (seg < i) tw.onWaypointChange?.Invoke(seg++);
                };
            });
            return tw;
        }

        public static Tweener DOColor(this Graphic g, Color end, float duration) =>
            Tw(g, duration, () => { var s = g.color; return p => g.color = Lerp(s, end, p); });
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            Tw(g, duration, () => { var s = g.color.a; return p => { var c = g.color; c.a = Lerp(s, end, p); g.color = c; }; });
        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) =>
            Tw(r, duration, () => { var s = r.color; return p => r.color = Lerp(s, end, p); });

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DOPause(this Component c) => DOTween.Each(t => t.target == (object)c, t => t.Pause());
        public static int DOGoto(this Component c, float to, bool andPlay = false) => DOTween.Each(t => t.target == (object)c, t => t.Goto(to, andPlay));
    }
}
