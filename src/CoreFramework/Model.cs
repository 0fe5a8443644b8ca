/*
 * Base of the game's data models. The constructor registers each instance in a store kept per
 * exact runtime type, so GetAll<T> lists the live instances of T in creation order and not those
 * of its subclasses. Delete takes an instance out of the store and tells its delete listeners;
 * NotifyChange tells its change listeners. Listeners run over a snapshot, and one removed before
 * its turn is skipped.
 */
using System;
using System.Collections.Generic;

namespace CoreFramework
{
    public class Model
    {
        static readonly Dictionary<Type, List<Model>> store = new Dictionary<Type, List<Model>>();
        readonly List<Action<NotifyViewType>> changeListeners = new List<Action<NotifyViewType>>();
        readonly List<Action> deleteListeners = new List<Action>();

        public Model()
        {
            if (!store.TryGetValue(GetType(), out var list)) store[GetType()] = list = new List<Model>();
            list.Add(this);
        }

        /// <summary>True while a controller is bound, that is while a change listener is added.</summary>
        public bool hasBind => changeListeners.Count > 0;

        /// <summary>A new list; sorted by T's IComparable&lt;T&gt; when sort is true.</summary>
        public static List<T> GetAll<T>(bool sort = false) where T : Model
        {
            var all = store.TryGetValue(typeof(T), out var list) ? list.ConvertAll(m => (T)m) : new List<T>();
            if (sort) all.Sort(Comparer<T>.Default);
            return all;
        }

        public static T First<T>() where T : Model
        {
            var all = GetAll<T>();
            return all.Count > 0 ? all[0] : null;
        }

        public static void DeleteAll<T>() where T : Model => GetAll<T>().ForEach(m => m.Delete());

        /// <summary>Deletes every model of every type.</summary>
        public static void DeleteAll()
        {
            foreach (var list in new List<List<Model>>(store.Values))
                Array.ForEach(list.ToArray(), m => m.Delete());
        }

        public void Delete()
        {
            if (store.TryGetValue(GetType(), out var list)) list.Remove(this);
            Dispatch(deleteListeners, callback => callback());
        }

        public void NotifyChange(NotifyViewType type = NotifyViewType.update) => Dispatch(changeListeners, callback => callback(type));

        public void AddChangeListener(Action<NotifyViewType> callback) => changeListeners.Add(callback);

        public void RemoveChangeListener(Action<NotifyViewType> callback) => changeListeners.Remove(callback);

        public void AddDeleteListener(Action callback) => deleteListeners.Add(callback);

        public void RemoveDeleteListener(Action callback) => deleteListeners.Remove(callback);

        static void Dispatch<A>(List<A> listeners, Action<A> call)
        {
            foreach (var callback in listeners.ToArray())
                if (listeners.Contains(callback)) call(callback);
        }
    }
}
