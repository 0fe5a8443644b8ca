// Stand-in for the Unity engine (coroutines): Coroutine, the yield instructions and the scheduler. A coroutine runs
// at once up to its first yield; then null (or any other value) resumes it next frame after Update, WaitForSeconds
// after that much game time, WaitForFixedUpdate after FixedUpdate, WaitForEndOfFrame at the end of the frame, a
// nested IEnumerator or Coroutine when it ends, an object with a bool isDone (AsyncOperation, web requests) once
// that is true. Coroutines stop when their object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal long mark; // frame * 8 + phase when it yielded
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Waits while keepWaiting is true (checked each frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public static partial class Engine
    {
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static long Mark => Time.frameCount * 8L + phase;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            if (!owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            c.stack.Push(routine);
            routines.Add(c);
            Run(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in routines.ToArray())
                if (ReferenceEquals(c.owner, owner) && which(c)) Stop(c);
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
        }

        // Runs the innermost routine up to its next yield.
        static void Run(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    Stop(c);
                    foreach (var waiter in routines.ToArray()) // the coroutines waiting for this one go on at once
                        if (waiter.wait == c && !waiter.done) Run(waiter);
                    return;
                }
                if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.wait = top.Current;
                c.mark = Mark;
                if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        // Resumes the coroutines whose wait ends in the current phase (1 fixed, 3 after Update, 5 end of frame).
        static void Resume()
        {
            foreach (var c in routines.ToArray())
                if (!c.done && Ready(c)) Run(c);
        }

        static bool Ready(Coroutine c)
        {
            bool nextFrame = c.mark / 8 < Time.frameCount;
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return phase == 5 && c.mark < Mark;
                case WaitForFixedUpdate _: return phase == 1 && nextFrame;
                case Coroutine inner: return phase == 3 && inner.done;
                case WaitForSeconds _: return phase == 3 && nextFrame && Time.time >= c.until;
                case null: return phase == 3 && nextFrame;
            }
            var isDone = Method(c.wait.GetType(), "get_isDone", 0);
            return phase == 3 && nextFrame && (isDone == null || (bool)isDone.Invoke(c.wait, null));
        }
    }
}
