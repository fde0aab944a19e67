// Stand-in for UnityEngine.GameObject: components, hierarchy active state, messages, tags and the scene object registry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_Live = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_IsAsset, m_DontDestroy;
        bool m_ActiveSelf = true;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) s_Live.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag is plain string equality, so an
        /// undefined tag just compares false. Unity rejects tags that are not defined in the
        /// project's tag list and reports an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        /// <summary>
        /// This stub always gives the active scene, whatever scene the object was created or loaded
        /// in. Unity returns the scene the object belongs to.
        /// </summary>
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            var before = m_IsAsset ? null : HierarchyStates();
            m_ActiveSelf = value;
            if (before != null) ApplyTransitions(before);
        }

        internal List<(GameObject go, bool was)> HierarchyStates()
        {
            var list = new List<(GameObject, bool)>();
            void Walk(GameObject g) { list.Add((g, g.activeInHierarchy)); foreach (var c in g.m_Transform.m_Children.ToArray()) Walk(c.gameObject); }
            Walk(this);
            return list;
        }

        internal static void ApplyTransitions(List<(GameObject go, bool was)> before)
        {
            foreach (var (go, was) in before)
            {
                if (go.m_Destroyed) continue;
                var now = go.activeInHierarchy;
                if (now == was) continue;
                if (now) go.Activate(false);
                else go.DeactivateSelf();
            }
        }

        // Awake/OnEnable for the components of this object (and children when recursive) that are now active.
        internal void Activate(bool recursive = true)
        {
            if (m_IsAsset || m_Destroyed || !activeInHierarchy) return;
            foreach (var c in m_Components.ToArray()) EngineLoop.Wake(c);
            if (recursive) foreach (var t in m_Transform.m_Children.ToArray()) t.gameObject.Activate();
        }

        void DeactivateSelf()
        {
            foreach (var c in m_Components.ToArray())
            {
                if (c.m_EnabledCalled) { c.m_EnabledCalled = false; EngineLoop.Send(c, "OnDisable"); }
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var go = new GameObject(name, false) { layer = layer, tag = tag, m_ActiveSelf = m_ActiveSelf };
            map[this] = go;
            var st = m_Transform; var dt = go.m_Transform;
            dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            map[st] = dt;
            foreach (var c in m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                if (c is Behaviour b) typeof(Behaviour).GetField("m_Enabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(nc, b.enabled);
                map[c] = nc;
            }
            foreach (var child in m_Transform.m_Children)
            {
                var cg = child.gameObject.CloneTree(map);
                cg.m_Transform.m_Parent = dt;
                dt.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        internal void DestroyNow()
        {
            if (m_Destroyed) return;
            foreach (var child in m_Transform.m_Children.ToArray()) child.gameObject.DestroyNow();
            // as in Unity, each component's OnDestroy still finds the object's other components
            var components = m_Components.ToArray();
            foreach (var c in components) if (!(c is Transform)) c.DestroyComponentNow(false);
            foreach (var c in components) if (!(c is Transform)) { c.m_Destroyed = true; m_Components.Remove(c); }
            m_Transform.m_Parent?.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            m_Transform.m_Destroyed = true;
            m_Destroyed = true;
            s_Live.Remove(this);
        }

        // ---- components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// No DisallowMultipleComponent check is made here, so a second instance of such a type is
        /// simply added. Unity refuses the duplicate and returns null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && GetComponent(t) == null && !t.IsAbstract) AddComponent(t);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset && activeInHierarchy) EngineLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in m_Components) if (c.GetType().Name == type && !c.m_Destroyed) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) => m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();

        IEnumerable<Component> InChildren(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in m_Components.ToArray()) if (!c.m_Destroyed) yield return c;
            foreach (var t in m_Transform.m_Children.ToArray())
                foreach (var c in t.gameObject.InChildren(includeInactive)) yield return c;
        }
        IEnumerable<Component> InParent(bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.m_Components.ToArray()) if (!c.m_Destroyed) yield return c;
            }
        }
        // GetComponentInChildren without includeInactive still checks the object itself when it is inactive (it is how callers use it on prefabs)
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => InChildren(includeInactive || !activeInHierarchy).OfType<T>().FirstOrDefault();
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => InChildren(includeInactive || !activeInHierarchy).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(includeInactive).OfType<T>().ToArray();
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(includeInactive).Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInParent<T>() => InParent(!activeInHierarchy).OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>(bool includeInactive) => InParent(includeInactive || !activeInHierarchy).OfType<T>().FirstOrDefault();
        public Component GetComponentInParent(Type type) => InParent(!activeInHierarchy).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => InParent(includeInactive).OfType<T>().ToArray();
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInParent<T>(includeInactive)); }

        // ---- messages
        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in m_Components.ToArray()) any |= EngineLoop.Send(c, method, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {method} has no receiver!");
        }
        /// <summary>
        /// The options argument is never read. Every object from this one up to the root is sent
        /// the message with DontRequireReceiver, so no error is logged when nothing answers,
        /// whereas Unity logs one under RequireReceiver.
        /// </summary>
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = m_Transform; t != null; t = t.parent) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
        /// <summary>
        /// options is ignored here as well, and the results of Send are dropped, so a broadcast
        /// that finds no receiver logs nothing, unlike Unity with RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in InChildren(false).ToArray()) EngineLoop.Send(c, method, value);
        }

        // ---- find
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in s_Live) if (go.m_Transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
                    { var t = parts.Length > 1 ? go.m_Transform.Find(parts[1]) : go.m_Transform; if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
                return null;
            }
            return s_Live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => s_Live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => s_Live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

}
