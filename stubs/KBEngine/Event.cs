// Stand-in for the KBEngine client plugin (Event, Dbg): in-events go to the app (KBEngineApp.process),
// out-events to the game (processOutEvents, called on the main thread by KBEUpdate); handlers are found by name,
// and a handler whose Unity object has been destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace KBEngine
{
    public enum DEBUGLEVEL { DEBUG, INFO, WARNING, ERROR, NOLOG }

    public static class Dbg
    {
        public static DEBUGLEVEL debugLevel = DEBUGLEVEL.DEBUG;
        public static void DEBUG_MSG(string s) { if (debugLevel <= DEBUGLEVEL.DEBUG) Debug.Log(s); }
        public static void INFO_MSG(string s) { if (debugLevel <= DEBUGLEVEL.INFO) Debug.Log(s); }
        public static void WARNING_MSG(string s) { if (debugLevel <= DEBUGLEVEL.WARNING) Debug.LogWarning(s); }
        public static void ERROR_MSG(string s) { if (debugLevel <= DEBUGLEVEL.ERROR) Debug.LogError(s); }
    }

    public static class Event
    {
        class Handler { public object obj; public MethodInfo method; }

        static readonly Dictionary<string, List<Handler>> outs = new Dictionary<string, List<Handler>>(), ins = new Dictionary<string, List<Handler>>();
        static readonly Queue<KeyValuePair<string, object[]>> firedOut = new Queue<KeyValuePair<string, object[]>>(), firedIn = new Queue<KeyValuePair<string, object[]>>();

        public static bool registerOut(string eventname, object obj, string funcname) => register(outs, eventname, obj, funcname);
        public static bool registerIn(string eventname, object obj, string funcname) => register(ins, eventname, obj, funcname);
        public static void deregisterOut(object obj) => deregister(outs, obj);
        public static void deregisterIn(object obj) => deregister(ins, obj);

        /// <summary>
        /// Only the name and arguments are queued, and handlers are looked up when the queue is
        /// processed, so a handler registered in between still gets the event. The plugin instead
        /// queues one entry per handler at fire time and warns when there is none.
        /// </summary>
        public static void fireOut(string eventname, params object[] args) => firedOut.Enqueue(new KeyValuePair<string, object[]>(eventname, args));
        public static void fireIn(string eventname, params object[] args) => firedIn.Enqueue(new KeyValuePair<string, object[]>(eventname, args));
        public static void fireAll(string eventname, params object[] args) { fireIn(eventname, args); fireOut(eventname, args); }

        public static void processOutEvents() => process(outs, firedOut);
        public static void processInEvents() => process(ins, firedIn);

        static bool register(Dictionary<string, List<Handler>> events, string eventname, object obj, string funcname)
        {
            var method = obj.GetType().GetMethod(funcname, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                Dbg.ERROR_MSG("Event::register: " + obj + " has no method " + funcname);
                return false;
            }
            if (!events.TryGetValue(eventname, out var list)) events[eventname] = list = new List<Handler>();
            if (list.Exists(h => h.obj == obj && h.method == method)) return false;
            list.Add(new Handler { obj = obj, method = method });
            return true;
        }

        static void deregister(Dictionary<string, List<Handler>> events, object obj)
        {
            foreach (var list in events.Values) list.RemoveAll(h => h.obj == obj);
        }

        static void process(Dictionary<string, List<Handler>> events, Queue<KeyValuePair<string, object[]>> fired)
        {
            // Events fired by handlers during this loop run in this same pass. The plugin sets its
            // queue aside first and leaves such events for its next call.
            while (fired.Count > 0)
            {
                var e = fired.Dequeue();
                if (!events.TryGetValue(e.Key, out var list)) continue;
                foreach (var h in list.ToArray())
                {
                    if (h.obj is UnityEngine.Object o && o == null) { list.Remove(h); continue; } // a destroyed listener is gone
                    try { h.method.Invoke(h.obj, e.Value); }
                    catch (TargetInvocationException ex) { Dbg.ERROR_MSG("Event::process: " + e.Key + " -> " + h.obj + "." + h.method.Name + ": " + ex.InnerException); }
                }
            }
        }
    }
}
