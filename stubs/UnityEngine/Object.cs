// Stand-in for the Unity engine (object model): UnityEngine.Object with Unity's null semantics (a destroyed object
// equals null), Instantiate (clones a hierarchy with its components and serialized fields; references into the
// original hierarchy are remapped into the clone), Destroy, DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        static int lastId;
        readonly int m_Id = ++lastId;
        string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : m_Name;
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }

        public int GetInstanceID() => m_Id;
        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public override int GetHashCode() => m_Id;

        static bool Dead(Object o) => o is null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>Clones the original's GameObject hierarchy under parent (local values kept); then the clone's
        /// Awake/OnEnable run if it is active in the scene. A clone of a placeholder is a placeholder in the scene.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = Clone(source, parent, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map, 0);
                    if (c is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                }
            Engine.Sync(clone);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, parent, false, source.transform is RectTransform)
            { m_Active = source.m_Active, tag = source.tag, layer = source.layer, m_Placeholder = source.m_Placeholder };
            map[source] = g;
            map[source.transform] = g.transform;
            source.transform.CopyTo(g.transform);
            foreach (var c in source.m_Components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = g;
                g.m_Components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.m_Children.ToArray()) Clone(child.gameObject, g.transform, map);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null; t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
            return serialized[type] = list.ToArray();
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && Serializable(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
            || t.IsClass && t.IsSerializable && t.Assembly == typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(t);

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(from.GetType()))
                if (Serializable(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        // Unity objects are shared unless they are inside the cloned hierarchy; arrays, lists and [Serializable]
        // classes are copied (to Unity's depth limit of 10).
        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return array;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in l) list.Add(Copy(x, map, depth));
                    return list;
            }
            if (value is string || value.GetType().IsValueType || depth >= 10) return value;
            var copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        /// <summary>Destroys the object at the end of the frame (OnDisable, then OnDestroy).</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.transform.root.gameObject.m_Keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        /// <summary>The first component of the type on an active object in the scene.</summary>
        public static Object FindObjectOfType(Type type) =>
            Engine.Walk(true).SelectMany(t => t.gameObject.m_Components).FirstOrDefault(type.IsInstanceOfType);
    }
}
