/*
 * Typed message bus and the base class of every message. Listeners are kept per message type T,
 * the type argument of AddListener and Notify, so Notify<T>(null) reaches them too. Dispatch runs
 * synchronously over a snapshot of the listeners: one added during a dispatch is first called by
 * the next Notify, and one removed during a dispatch is not called if its turn has not come yet.
 */
using System;
using System.Collections.Generic;

namespace CoreFramework
{
    public class TMessage : IMessage
    {
        static readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

        static List<Delegate> ListenersOf<T>()
        {
            if (!listeners.TryGetValue(typeof(T), out var list)) listeners[typeof(T)] = list = new List<Delegate>();
            return list;
        }

        public static void AddListener<T>(Action<T> callback) where T : TMessage => ListenersOf<T>().Add(callback);

        public static void RemoveListener<T>(Action<T> callback) where T : TMessage => ListenersOf<T>().Remove(callback);

        public static void RemoveAllListeners<T>() where T : TMessage => ListenersOf<T>().Clear();

        /// <summary>
        /// Calls every listener of T with msg. The flag some callers pass changes nothing: dispatch is
        /// always immediate.
        /// </summary>
        public static void Notify<T>(T msg = null, bool immediately = false) where T : TMessage
        {
            var list = ListenersOf<T>();
            foreach (var callback in list.ToArray())
                if (list.Contains(callback)) ((Action<T>)callback)(msg);
        }
    }
}
