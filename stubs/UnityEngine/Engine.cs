// Stand-in for the Unity engine (the player loop): the scene's root objects, Unity's message order (Awake and
// OnEnable, Start before the first Update, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy at the end of the
// frame), messages found by name, and Engine, the stand-in's driver: Step runs one frame, Reset clears everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Seconds of game time per frame.</summary>
        public static float FrameStep = 0.02f;

        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // awoken, in Awake order
        static readonly List<Object> doomed = new List<Object>();
        static int building; // > 0 while a scene is built: its messages wait until it is complete
        static int phase = 7; // the part of the frame running (marks when a coroutine yielded)

        /// <summary>The root objects of the scene, in order.</summary>
        public static IEnumerable<GameObject> RootObjects => roots.Select(t => t.gameObject).ToList();

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance();
            phase = 0;
            foreach (var b in behaviours.ToArray())
                if (b.m_On && !b.m_Started) { b.m_Started = true; Send(b, "Start"); }
            phase = 1;
            Each("FixedUpdate");
            Resume();
            phase = 2;
            foreach (var i in invokes.ToArray())
                if (i.frame < Time.frameCount && Time.time >= i.due && invokes.Remove(i) && i.owner) Send(i.owner, i.method);
            Each("Update");
            phase = 3;
            Resume();
            phase = 4;
            Each("LateUpdate");
            phase = 5;
            Resume();
            phase = 6;
            while (doomed.Count > 0) // what an OnDestroy destroys goes in this frame too
            {
                var o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            SceneManager.LoadPending();
            phase = 7;
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.m_On && b.m_Started) Send(b, message);
        }

        /// <summary>Destroys every object (with OnDisable/OnDestroy), stops all coroutines and invokes, and sets the
        /// clock and the scene back to the start. Registered scene builders stay.</summary>
        public static void Reset()
        {
            foreach (var t in roots.ToArray()) DestroyNow(t.gameObject);
            roots.Clear(); behaviours.Clear(); doomed.Clear(); routines.Clear(); invokes.Clear();
            SceneManager.Clear();
            Resources.Clear();
            Time.Reset();
            Input.acceleration = Vector3.zero; // the phone lies still again
            AndroidBridge.Reset(); // and forgets the statics set on it
            Input.EndFrame(); // a key pressed for a frame of the old run would count again once the frame count comes back
            phase = 7;
        }

        /// <summary>Runs a scene builder: Awake and OnEnable of what it builds run after it, in hierarchy order.</summary>
        internal static void Build(Action build)
        {
            building++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; }
            foreach (var t in roots.ToArray()) Sync(t.gameObject);
        }

        /// <summary>The transforms of the scene depth first (activeOnly: skipping inactive objects).</summary>
        internal static IEnumerable<Transform> Walk(bool activeOnly) => roots.ToArray().SelectMany(t => Walk(t, activeOnly));

        internal static IEnumerable<Transform> Walk(Transform t, bool activeOnly)
        {
            if (activeOnly && !t.gameObject.m_Active) yield break;
            yield return t;
            foreach (var c in t.m_Children.ToArray())
                foreach (var x in Walk(c, activeOnly)) yield return x;
        }

        // ---- Lifecycle ----

        /// <summary>Brings the messages of the object and its children up to date with their state.</summary>
        internal static void Sync(GameObject g)
        {
            if (building > 0) return;
            foreach (var c in g.m_Components.ToArray())
                if (c is MonoBehaviour b) Sync(b);
            foreach (var t in g.transform.m_Children.ToArray()) Sync(t.gameObject);
        }

        // Awake on the first activation, then OnEnable/OnDisable on each change of active-and-enabled; coroutines stop
        // when the object is deactivated.
        internal static void Sync(MonoBehaviour b)
        {
            if (building > 0 || b.m_Destroyed) return;
            if (b.gameObject.Live && !b.m_Awoken)
            {
                b.m_Awoken = true;
                behaviours.Add(b);
                Send(b, "Awake");
            }
            bool on = b.m_Awoken && b.m_Enabled && b.gameObject.Live;
            if (on != b.m_On)
            {
                b.m_On = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
            if (!b.gameObject.Live) StopCoroutines(b, c => true);
        }

        internal static void Destroy(Object o)
        {
            if (o && !doomed.Contains(o)) doomed.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            var objects = o is GameObject g ? Walk(g.transform, false).Select(t => t.gameObject).ToList() : new List<GameObject>();
            var components = o is Component c ? new List<Component> { c } : objects.SelectMany(x => x.m_Components).ToList();
            var scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (var b in scripts)
                if (b.m_On) { b.m_On = false; Send(b, "OnDisable"); }
            foreach (var b in scripts)
                if (b.m_Awoken) Send(b, "OnDestroy");
            foreach (var b in scripts)
            {
                behaviours.Remove(b);
                StopCoroutines(b, x => true);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
            }
            if (o is Component comp) comp.gameObject.m_Components.Remove(comp);
            else if (o is GameObject go) go.transform.Siblings?.Remove(go.transform);
            foreach (var x in components) x.m_Destroyed = true;
            foreach (var x in objects) x.m_Destroyed = true;
            o.m_Destroyed = true;
        }

        // ---- Messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most-derived instance method of that name with that many parameters, private ones too.</summary>
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var m)) return m;
            for (var t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = m;
        }

        /// <summary>Calls the method; an exception it throws is logged, as Unity does.</summary>
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>Sends a message to the script; an IEnumerator method runs as a coroutine. False if it has none.</summary>
        internal static bool Send(MonoBehaviour b, string name, int parameters = 0, object arg = null)
        {
            var m = Method(b.GetType(), name, parameters);
            if (m == null) return false;
            if (Invoke(b, m, parameters == 0 ? null : new[] { arg }) is IEnumerator e) StartCoroutine(b, e, name);
            return true;
        }

        internal class Delayed { public MonoBehaviour owner; public string method; public float due; public int frame; }
        internal static readonly List<Delayed> invokes = new List<Delayed>();
    }
}
