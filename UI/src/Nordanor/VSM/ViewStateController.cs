/*
 * Init builds a name-to-manager lookup once, lazily on Start or on the first switch.
 * SwitchIntoState looks up the manager and state, records the new current state, and hands each
 * property to ApplyProperty. ApplyProperty resolves the child and component, drops any running
 * tween on the same member, and asks GetTweenTo for a new one. Members are read and written by
 * reflection through FindMember, with values converted to and from Vector4 by Pack and Unpack.
 * Update then steps every running tween each frame and writes its value until the tween completes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

namespace Nordanor.VSM
{
    /// <summary>
    /// Switches parts of a prefab between named visual states. The states come from the
    /// controller's state list (serialized on it, or as JSON in a VSMData asset): each manager
    /// has states, each state a list of properties: a child path (P), a component type name (C),
    /// a member name (PCN), a packed value (O) and a channel mask (M, bits x=1 y=2 z=4 w=8; 0 means
    /// all). SwitchIntoState applies a state's properties at once or tweens them over the given
    /// time; subclasses may handle known component members directly (GetTweenTo, SetValue). A
    /// GameObject's m_IsActive (O.x 1 or 0) sets the child's active flag at once, never tweened.
    /// </summary>
    public class ViewStateController : MonoBehaviour
    {
        /// <summary>
        /// Members are looked up on instances regardless of visibility, so private serialized
        /// fields such as m_Color can be found.
        /// </summary>
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [SerializeField] private VSMList _list;
        [SerializeField] private VSMData _data;

        /// <summary>
        /// Filled by Init; a later manager with the same name replaces an earlier one.
        /// </summary>
        private readonly Dictionary<string, VSMManager> _managers = new Dictionary<string, VSMManager>();
        /// <summary>
        /// Holds at most one entry per component and member, because ApplyProperty removes the old
        /// entry before adding a new one.
        /// </summary>
        private readonly List<RunningTween> _tweens = new List<RunningTween>();

        private sealed class RunningTween
        {
            public Component Component;
            public string ComponentName;
            public string Property;
            public TweenTo Tween;
        }

        public bool Initialized { get; private set; }

        protected virtual void Start()
        {
            if (!Initialized)
            {
                Init();
            }
        }

        /// <summary>
        /// The serialized list wins when it has at least one manager; the asset's JSON is parsed
        /// only when that list is null or empty. Calling Init again clears the lookup and rebuilds
        /// it. Current state names are lost only when the list is reparsed from JSON, because the
        /// serialized managers are the same objects as before.
        /// </summary>
        protected virtual void Init()
        {
            Initialized = true;
            var list = _list;
            if ((list == null || list.ViewStateManagers == null || list.ViewStateManagers.Count == 0) && _data != null &&
                !string.IsNullOrEmpty(_data.Data))
            {
                list = JsonConvert.DeserializeObject<VSMList>(_data.Data);
            }

            _managers.Clear();
            if (list != null && list.ViewStateManagers != null)
            {
                foreach (var manager in list.ViewStateManagers)
                {
                    if (manager != null && !string.IsNullOrEmpty(manager.ManagerName))
                    {
                        _managers[manager.ManagerName] = manager;
                    }
                }
            }
        }

        public string GetCurrentState(string managerName)
        {
            VSMManager manager;
            return _managers.TryGetValue(managerName, out manager) ? manager.CurrentStateName : null;
        }

        /// <summary>
        /// In legacy mode a switch into the state the manager is already in does nothing.
        /// </summary>
        public virtual void SwitchIntoState(string managerName, string stateName, float time = 0f,
            Ease ease = Ease.Linear, bool useLegacyMode = false)
        {
            // Lazy init lets a switch made before Start find its managers.
            if (!Initialized)
            {
                Init();
            }

            VSMManager manager;
            if (!_managers.TryGetValue(managerName, out manager))
            {
                uLogger.Log("VSM " + name + ": no manager " + managerName, uLogLevel.Warning);
                return;
            }

            // Without legacy mode the same state is applied again, which sets its values again or
            // restarts tweens toward them.
            if (useLegacyMode && manager.CurrentStateName == stateName)
            {
                return;
            }

            var state = manager.States.Find(s => s != null && s.StateName == stateName);
            if (state == null)
            {
                uLogger.Log("VSM " + name + ": no state " + stateName + " in " + managerName, uLogLevel.Warning);
                return;
            }

            // The state name is recorded before any property is applied, so it changes even when
            // some properties cannot be resolved.
            manager.CurrentStateName = stateName;
            foreach (var property in state.Properties)
            {
                ApplyProperty(property, time, ease);
            }
        }

        private void ApplyProperty(VSMStateProperty property, float time, Ease ease)
        {
            if (property == null || string.IsNullOrEmpty(property.C) || string.IsNullOrEmpty(property.PCN))
            {
                return;
            }

            // An empty path means the controller's own transform; Find takes slash-separated paths
            // relative to it.
            var target = string.IsNullOrEmpty(property.P) ? transform : transform.Find(property.P);
            if (target == null)
            {
                return;
            }

            if ((property.C == "UnityEngine.GameObject" || property.C == "GameObject") && property.PCN == "m_IsActive")
            {
                // Any non-zero x counts as active; the channel mask and tween time are ignored
                // here.
                target.gameObject.SetActive(Math.Abs(property.O.x) > float.Epsilon);
                return;
            }

            var component = FindComponent(target, property.C);
            if (component == null)
            {
                return;
            }

            // Only a running tween on this exact component and member is cancelled, and the new
            // tween starts from wherever that one had left the member.
            _tweens.RemoveAll(t => t.Component == component && t.Property == property.PCN);
            var tween = GetTweenTo(component, property.C, property.PCN, property.O, (byte)property.M, time, ease);
            if (tween != null)
            {
                _tweens.Add(new RunningTween
                {
                    Component = component,
                    ComponentName = property.C,
                    Property = property.PCN,
                    Tween = tween
                });
            }
        }

        private static Component FindComponent(Transform target, string componentName)
        {
            // Transform is returned directly without a component scan, since every GameObject has
            // one.
            if (componentName == "UnityEngine.Transform" || componentName == "Transform")
            {
                return target;
            }

            foreach (var component in target.GetComponents<Component>())
            {
                if (component == null)
                {
                    continue;
                }

                var type = component.GetType();
                // The first component whose short or full type name matches wins, so when a child
                // has two components of one type only the first is driven.
                if (type.Name == componentName || type.FullName == componentName)
                {
                    return component;
                }
            }

            return null;
        }

        /// <summary>
        /// The tween that takes the member to the value, or null when none is needed: the value
        /// is already there, or the time is zero and the value was set at once.
        /// </summary>
        protected virtual TweenTo GetTweenTo(Component component, string componentName, string property, Vector4 value,
            byte mask, float tweenTime, Ease ease)
        {
            Vector4 current;
            // A member that cannot be found, read or packed is skipped entirely, even when the
            // time is zero.
            if (!TryGetValue(component, property, out current))
            {
                return null;
            }

            var realValue = GetRealTweenValue(current, value, mask);
            // Unity's Vector4 equality is approximate, so values that differ only by tiny amounts
            // count as already there.
            if (current == realValue)
            {
                return null;
            }

            // A time within float.Epsilon of zero writes the value at once, so no tween is kept.
            if (Math.Abs(tweenTime) < float.Epsilon)
            {
                SetValue(component, componentName, property, realValue);
                return null;
            }

            return new TweenTo(current, realValue, tweenTime, ease);
        }

        /// <summary>
        /// Takes the channels that the mask selects from value and the others from current.
        /// </summary>
        protected Vector4 GetRealTweenValue(Vector4 current, Vector4 value, byte mask)
        {
            if (mask == 0)
            {
                return value;
            }

            // For mask 5 (x and z), value (1,2,3,4) and current (9,9,9,9) give (1,9,3,9).
            return new Vector4(
                (mask & 1) != 0 ? value.x : current.x,
                (mask & 2) != 0 ? value.y : current.y,
                (mask & 4) != 0 ? value.z : current.z,
                (mask & 8) != 0 ? value.w : current.w);
        }

        /// <summary>
        /// Sets the member (property or field, with or without its "m_" prefix) from the packed
        /// value.
        /// </summary>
        protected virtual void SetValue(Component component, string componentName, string property, Vector4 value)
        {
            Type memberType;
            Action<object> setter;
            if (!FindMember(component, property, out memberType, out setter, out _))
            {
                uLogger.Log("VSM " + name + ": no member " + componentName + "." + property, uLogLevel.Warning);
                return;
            }

            // Unpack turns the packed vector back into the member's own type before it is
            // assigned.
            setter(Unpack(memberType, value));
        }

        private static bool TryGetValue(Component component, string property, out Vector4 value)
        {
            value = Vector4.zero;
            Type memberType;
            Func<object> getter;
            if (!FindMember(component, property, out memberType, out _, out getter))
            {
                return false;
            }

            // Only float, int, bool, Vector2, Vector3, Vector4 and Color values can be packed; any
            // other member type makes this return false.
            return Pack(getter(), out value);
        }

        private static bool FindMember(Component component, string property, out Type memberType,
            out Action<object> setter, out Func<object> getter)
        {
            var type = component.GetType();
            // Both spellings are tried in order: "Color" then "m_Color", or "m_Color" then
            // "Color".
            foreach (var candidate in new[] { property, property.StartsWith("m_") ? property.Substring(2) : "m_" + property })
            {
                var propertyInfo = type.GetProperty(candidate, MemberFlags);
                // A property is used only if it can be both read and written; otherwise a field
                // with the same name is tried before moving to the next spelling.
                if (propertyInfo != null && propertyInfo.CanRead && propertyInfo.CanWrite)
                {
                    memberType = propertyInfo.PropertyType;
                    setter = v => propertyInfo.SetValue(component, v, null);
                    getter = () => propertyInfo.GetValue(component, null);
                    return true;
                }

                var fieldInfo = type.GetField(candidate, MemberFlags);
                if (fieldInfo != null)
                {
                    memberType = fieldInfo.FieldType;
                    setter = v => fieldInfo.SetValue(component, v);
                    getter = () => fieldInfo.GetValue(component);
                    return true;
                }
            }

            memberType = null;
            setter = null;
            getter = null;
            return false;
        }

        private static bool Pack(object value, out Vector4 packed)
        {
            packed = Vector4.zero;
            if (value is float)
            {
                // Scalars go into x, with y, z and w left at zero; a bool becomes 1 or 0.
                packed = new Vector4((float)value, 0f);
            }
            else if (value is int)
            {
                packed = new Vector4((int)value, 0f);
            }
            else if (value is bool)
            {
                packed = new Vector4((bool)value ? 1f : 0f, 0f);
            }
            else if (value is Vector2)
            {
                // Unity's conversions fill the missing z and w with zero, and a Color maps r, g,
                // b, a to x, y, z, w.
                packed = (Vector2)value;
            }
            else if (value is Vector3)
            {
                packed = (Vector3)value;
            }
            else if (value is Vector4)
            {
                packed = (Vector4)value;
            }
            else if (value is Color)
            {
                packed = (Color)value;
            }
            else
            {
                return false;
            }

            return true;
        }

        private static object Unpack(Type type, Vector4 value)
        {
            if (type == typeof(float))
            {
                return value.x;
            }

            if (type == typeof(int))
            {
                // Ints round the tweened x to the nearest whole number, so 2.6 writes 3.
                return Mathf.RoundToInt(value.x);
            }

            if (type == typeof(bool))
            {
                // Any non-zero x is true, so a bool tweened from 0 toward 1 becomes true on its
                // first step.
                return Math.Abs(value.x) > float.Epsilon;
            }

            if (type == typeof(Vector2))
            {
                return (Vector2)value;
            }

            if (type == typeof(Vector3))
            {
                return (Vector3)value;
            }

            if (type == typeof(Color))
            {
                return (Color)value;
            }

            // Vector4 members take the value as it is.
            return value;
        }

        protected virtual void Update()
        {
            if (_tweens.Count == 0)
            {
                return;
            }

            var deltaTime = UnityEngine.Time.deltaTime;
            // A copy is iterated because finished and orphaned tweens are removed from the list
            // inside the loop.
            foreach (var running in _tweens.ToArray())
            {
                // Unity reports a destroyed component as null, so its tween is dropped without a
                // write.
                if (running.Component == null)
                {
                    _tweens.Remove(running);
                    continue;
                }

                // Each frame advances the tween by the frame time and writes the value it returns;
                // the value from the completing step is still written before the tween is removed.
                SetValue(running.Component, running.ComponentName, running.Property, running.Tween.Step(deltaTime));
                if (running.Tween.IsComplete)
                {
                    _tweens.Remove(running);
                }
            }
        }
    }
}
