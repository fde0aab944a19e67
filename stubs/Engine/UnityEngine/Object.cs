// Stand-in for UnityEngine.Object, Component, Behaviour, ScriptableObject and HideFlags: a working object model
// (equality with destroyed objects, Destroy, Instantiate with field copy, DontDestroyOnLoad, FindObject(s)OfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId;
        readonly int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name;

        public virtual string name { get => m_Name ?? ""; set => m_Name = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_Id;

        public static implicit operator bool(Object o) => !(o is null) && !o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.m_Destroyed, bn = b is null || b.m_Destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && m_Destroyed;
        public override int GetHashCode() => m_Id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        // ---- destruction
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (t > 0) EngineLoop.Schedule(t, () => DestroyImmediate(obj));
            else EngineLoop.QueueDestroy(obj);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored, so every object is destroyed in this stub, while Unity
        /// refuses to destroy an asset unless the argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform tr) tr.gameObject.DestroyNow();
            else if (obj is Component c) c.DestroyComponentNow();
            else obj.m_Destroyed = true;
        }
        public static void DestroyObject(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root hierarchy in this stub, while Unity acts only on
            // root objects and warns for any other.
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        // ---- find
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive) => Find(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Find(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Find(type, false).ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => Find(type, includeInactive).ToArray();

        static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (var go in GameObject.s_Live.ToArray())
            {
                if (go.m_Destroyed || !includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.m_Components)
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        // ---- instantiate
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, false, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                if (original is Material mat) return new Material(mat) { name = original.name + "(Clone)" };
                if (original is Mesh mesh) { var m = new Mesh { name = original.name + "(Clone)" }; m.CopyFrom(mesh); return m; }
                // Any object that is not a GameObject, component, Material or Mesh gets a shallow
                // MemberwiseClone, so its lists, arrays and other reference fields stay shared
                // with the original, unlike Unity, which copies their serialized contents.
                var copy = (Object)original.MemberwiseClone();
                typeof(Object).GetField("m_Id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, ++s_NextId);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(SameObject.Instance); // by reference: client components may override Equals
            var clone = srcGo.CloneTree(map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            var t = clone.transform;
            if (parent != null) t.SetParent(parent, worldStays);
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            clone.Activate();
            return map[original];
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var f)) return f;
                // Unity's rule: public or [SerializeField] fields that are not [NonSerialized]; the engine's own built-in
                // components (UnityEngine namespaces) keep all their state.
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    bool builtIn = t.Assembly == typeof(Object).Assembly && (t.Namespace ?? "").StartsWith("UnityEngine");
                    foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!fi.IsInitOnly && !fi.IsNotSerialized && (builtIn || fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(fi.FieldType))
                            list.Add(fi);
                }
                return s_Fields[type] = list.ToArray();
            }
        }

        sealed class SameObject : IEqualityComparer<Object>
        {
            public static readonly SameObject Instance = new SameObject();
            public bool Equals(Object a, Object b) => ReferenceEquals(a, b);
            public int GetHashCode(Object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                // Unity serializes no field of a class that is not [Serializable] (an event trigger): the copy keeps its own
                var v = f.GetValue(src);
                if (v != null && !(v is Object) && !(v is string) && !(v is Delegate) && !(v is IEnumerable) && !v.GetType().IsValueType
                    && !v.GetType().IsDefined(typeof(SerializableAttribute), false)) continue;
                f.SetValue(dst, CopyValue(v, map, 0));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || depth > 8) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            // Only arrays and List<T> are copied element by element; any other collection, such as
            // a Dictionary, falls through to the end and the clone shares the original's instance,
            // while Unity does not serialize such a field and the clone keeps its own.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v; var copy = (IList)Activator.CreateInstance(t);
                foreach (var e in src) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && !t.IsValueType && !(v is IEnumerable))
            {
                var copy = Activator.CreateInstance(t);
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var fi in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!fi.IsInitOnly && !fi.IsNotSerialized && (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(fi.FieldType))
                            fi.SetValue(copy, CopyValue(fi.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string t) => m_GameObject.CompareTag(t);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public Component GetComponent(string type) => m_GameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T c) => m_GameObject.TryGetComponent(out c);
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t) => m_GameObject.GetComponentInChildren(t);
        public Component GetComponentInChildren(Type t, bool includeInactive) => m_GameObject.GetComponentInChildren(t, includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type t) => m_GameObject.GetComponentInParent(t);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
        public Component[] GetComponents(Type t) => m_GameObject.GetComponents(t);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => m_GameObject.GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_GameObject.GetComponentsInChildren(includeInactive, results);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(t, includeInactive);
        public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string method) => m_GameObject.SendMessage(method);
        public void SendMessage(string method, object value) => m_GameObject.SendMessage(method, value);
        public void SendMessage(string method, object value, SendMessageOptions options) => m_GameObject.SendMessage(method, value, options);
        public void SendMessage(string method, SendMessageOptions options) => m_GameObject.SendMessage(method, null, options);
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessageUpwards(method, value, options);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.BroadcastMessage(method, value, options);

        internal bool m_Awoken, m_Started, m_EnabledCalled;

        internal void DestroyComponentNow(bool remove = true)
        {
            if (m_Destroyed) return;
            if (this is Transform) { m_GameObject.DestroyNow(); return; }
            var go = m_GameObject;
            if (go != null && !go.m_IsAsset)
            {
                if (m_EnabledCalled) { m_EnabledCalled = false; EngineLoop.Send(this, "OnDisable"); }
                if (m_Awoken) EngineLoop.Send(this, "OnDestroy");
            }
            (this as MonoBehaviour)?.StopAllCoroutines();
            if (!remove) return; // the object's destroy marks and removes all its components after their OnDestroy
            m_Destroyed = true;
            go?.m_Components.Remove(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && !m_GameObject.m_IsAsset && m_GameObject.activeInHierarchy) EngineLoop.UpdateEnabled(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t) { var o = (ScriptableObject)Activator.CreateInstance(t, true); EngineLoop.Send(o, "Awake"); EngineLoop.Send(o, "OnEnable"); return o; }
    }
}
