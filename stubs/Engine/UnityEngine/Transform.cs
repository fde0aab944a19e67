// Stand-in for UnityEngine.Transform: parent/children, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero, m_LocalScale = Vector3.one;
        internal Quaternion m_LocalRotation = Quaternion.identity;

        public bool hasChanged { get; set; }
        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
        /// throws UnityException (Transform child out of bounds).
        /// </summary>
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
        public int hierarchyCount { get { int n = 1; foreach (var c in m_Children) n += c.hierarchyCount; return n; } }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (var t = p; t != null; t = t.m_Parent) if (t == this) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            var states = gameObject.m_IsAsset ? null : gameObject.HierarchyStates();
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (p != null && p.gameObject.m_IsAsset != gameObject.m_IsAsset) SetAsset(this, p.gameObject.m_IsAsset);
            if (states != null) GameObject.ApplyTransitions(states);
            hasChanged = true;
            foreach (var c in gameObject.m_Components.ToArray()) EngineLoop.Send(c, "OnTransformParentChanged");
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        // an object put under a prefab becomes part of the prefab (leaves the scene); one taken out of a prefab joins the scene
        static void SetAsset(Transform t, bool asset)
        {
            var go = t.gameObject;
            if (asset)
            {
                foreach (var c in go.m_Components.ToArray())
                    if (c.m_EnabledCalled) { c.m_EnabledCalled = false; EngineLoop.Send(c, "OnDisable"); }
                GameObject.s_Live.Remove(go);
            }
            else GameObject.s_Live.Add(go);
            go.m_IsAsset = asset;
            foreach (var child in t.m_Children.ToArray()) SetAsset(child, asset);
            if (!asset) go.Activate(false);
        }

        public void DetachChildren() { foreach (var c in m_Children.ToArray()) c.SetParent(null); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
        /// <summary>
        /// Roots always give 0 here; Unity gives a root's place among its scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => m_Parent != null ? m_Parent.m_Children.IndexOf(this) : 0;
        /// <summary>
        /// Does nothing for a root; Unity reorders the scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int i) { if (m_Parent == null) return; var l = m_Parent.m_Children; l.Remove(this); l.Insert(Mathf.Clamp(i, 0, l.Count), this); }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.m_Parent; if (t == null) return null; continue; }
                Transform next = null;
                foreach (var c in t.m_Children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);

        /// <summary>
        /// Only this transform's hasChanged is set; Unity also sets it on every child, whose world
        /// placement moves with it.
        /// </summary>
        public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition;
            set => localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation;
            set => localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation; Unity takes it from the world
        /// matrix, so the two differ under a rotated parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Matrix4x4 localToWorldMatrix => m_Parent != null ? m_Parent.localToWorldMatrix * Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale) : Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent != null ? m_Parent.TransformPoint(local) : local;
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = m_Parent != null ? m_Parent.InverseTransformPoint(p) : p;
            var v = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
        public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);

        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space space) { if (space == Space.World) position += t; else position += TransformDirection(t); }
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(Vector3 t, Transform relativeTo) => position += relativeTo != null ? relativeTo.TransformDirection(t) : t;
        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space space)
        {
            var q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(float x, float y, float z, Space space) => Rotate(new Vector3(x, y, z), space);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            if (space == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 up) => LookAt(target.position, up);
        public void LookAt(Vector3 target) => LookAt(target, Vector3.up);
        public void LookAt(Vector3 target, Vector3 up) { var d = target - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, up); }
    }
}
