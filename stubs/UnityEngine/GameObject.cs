// Stand-in for the Unity engine (GameObject): components, activation, tags, finds, SendMessage, and the stand-in's
// placeholders (prefab-like assets standing for missing art, prefabs and scene objects).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true, m_Asset, m_Placeholder, m_Keep; // m_Asset: not in the scene; m_Keep: DontDestroyOnLoad

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, null, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, Transform parent, bool asset, bool rect = false)
        {
            this.name = name;
            m_Asset = asset;
            var t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            t.Attach(parent);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.m_Parent is null || transform.m_Parent.gameObject.activeInHierarchy);
        internal bool Live => !m_Asset && !m_Destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component (and those it requires); on an active object in the scene its Awake and OnEnable
        /// run at once. Adding a RectTransform replaces the Transform.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in r.types)
                    if (Get(t) == null) AddComponent(t);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform)) transform.ReplaceWithRect();
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_Placeholder) Fill(c);
            if (m_Placeholder) foreach (var partner in ViewsAskedFor(type)) if (Get(partner) == null) AddComponent(partner);
            if (c is MonoBehaviour b) Engine.Sync(b);
            return c;
        }

        Component Get(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
        bool Addable(Type type) => m_Placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;

        /// <summary>On a placeholder, a component that is not there is added.</summary>
        public Component GetComponent(Type type) => Get(type) ?? (Addable(type) ? AddComponent(type) : null);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            includeInactive || activeInHierarchy ? Engine.Walk(transform, !includeInactive).SelectMany(t => t.gameObject.m_Components).OfType<T>().ToArray() : new T[0];

        /// <summary>Depth first; on a placeholder, a component that is not found is added to this object.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            return found != null || !Addable(typeof(T)) ? found : (T)(object)AddComponent(typeof(T));
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>Calls the method of that name on each MonoBehaviour of this active object (an IEnumerator one runs
        /// as a coroutine).</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var b in m_Components.OfType<MonoBehaviour>().ToArray())
                    received |= value != null && Engine.Send(b, methodName, 1, value) || Engine.Send(b, methodName, 0, null) || Engine.Send(b, methodName, 1, null);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>An active object in the scene by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/', 2);
            foreach (var t in Engine.Walk(true).ToArray())
            {
                if (t.name != parts[0]) continue;
                var r = parts.Length > 1 ? t.Find(parts[1]) : t;
                if (r && r.gameObject.activeInHierarchy) return r.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => Engine.Walk(true).FirstOrDefault(t => t.CompareTag(tag))?.gameObject;
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        // ---- Stand-in extras: placeholders ----

        /// <summary>True for a placeholder asset, its child placeholders and their clones.</summary>
        public bool IsPlaceholder => m_Placeholder;

        /// <summary>A prefab-like placeholder asset named name, carrying componentType if given. It is not in the scene
        /// (no messages) until it is instantiated.</summary>
        public static GameObject CreatePlaceholder(string name, Type componentType = null)
        {
            var g = new GameObject(name, null, true, true) { m_Placeholder = true };
            if (componentType != null) g.AddComponent(componentType);
            return g;
        }

        // The null serialized GameObject and Component fields of a component added to a placeholder get child
        // placeholders named after the field, carrying the field's type (a type already on this object or above it is
        // left out, so that fields that refer back do not recurse).
        void Fill(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var ft = f.FieldType;
                if (f.GetValue(c) != null || ft != typeof(GameObject) && !Addable(ft)) continue;
                if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft) && Carries(ft)) continue;
                var child = transform.Find(f.Name).gameObject;
                f.SetValue(c, ft == typeof(GameObject) ? child : child.GetComponent(ft));
            }
        }

        // A prefab carrying a controller carries the view its code asks for (ViewInstance<TView>()): the generic
        // method instances that the type's own methods call, read from their IL.
        static readonly Dictionary<Type, List<Type>> viewsAskedFor = new Dictionary<Type, List<Type>>();
        static List<Type> ViewsAskedFor(Type type)
        {
            if (viewsAskedFor.TryGetValue(type, out var views)) return views;
            views = new List<Type>();
            // the type's own methods and those of its compiler-made closure classes (lambdas over locals)
            foreach (var m in type.GetNestedTypes(BindingFlags.NonPublic).Prepend(type).SelectMany(t => t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
            {
                var il = m.GetMethodBody()?.GetILAsByteArray() ?? Array.Empty<byte>();
                for (int i = 0; i + 4 < il.Length; i++)
                {
                    if (il[i] != 0x28 && il[i] != 0x6F) continue; // call, callvirt
                    try
                    {
                        var called = type.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1), type.GetGenericArguments(), null);
                        if (called.Name == "ViewInstance" && called.IsGenericMethod && !views.Contains(called.GetGenericArguments()[0]))
                            views.Add(called.GetGenericArguments()[0]);
                    }
                    catch (Exception) { }
                }
            }
            return viewsAskedFor[type] = views;
        }

        bool Carries(Type type)
        {
            for (var t = transform; t is object; t = t.m_Parent)
                if (t.gameObject.m_Components.Any(x => x.GetType() == type)) return true;
            return false;
        }
    }
}
