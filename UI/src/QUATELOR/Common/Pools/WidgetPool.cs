using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Common.Pools
{
    /// <summary>
    /// Pool of widget instances made from one prefab. A widget is created (and initialized) the first time the pool
    /// has none free, is deactivated and parked under the pool parent on release, and is deinitialized and destroyed
    /// with the pool. GetWidget gives null while the pool has no prefab.
    /// </summary>
    public class WidgetPool<T> where T : MonoBehaviour, IWidgetPoolable
    {
        private readonly Stack<T> _free = new Stack<T>();
        private readonly List<T> _all = new List<T>();

        private T _prefab;
        private Transform _poolParent;
        private bool _hideReleased = true;

        public bool IsInitialized { get; private set; }

        /// <param name="prefab">Widget every instance is made from</param>
        /// <param name="poolParent">Where released widgets are parked; null leaves them where they are</param>
        /// <param name="hideReleased">Whether released widgets have their GameObject switched off</param>
        public void Initialize(T prefab, Transform poolParent = null, bool hideReleased = true)
        {
            _prefab = prefab;
            _poolParent = poolParent;
            _hideReleased = hideReleased;
            IsInitialized = true;
        }

        public T GetWidget(Transform parent)
        {
            if (!IsInitialized || _prefab == null)
            {
                return null;
            }

            T widget = null;
            while (_free.Count > 0 && widget == null)
            {
                widget = _free.Pop();
            }

            if (widget == null)
            {
                widget = Object.Instantiate(_prefab, parent, false);
                widget.Initialize();
                _all.Add(widget);
            }
            else if (widget.transform.parent != parent)
            {
                widget.transform.SetParent(parent, false);
            }

            widget.gameObject.SetActive(true);
            return widget;
        }

        public void ReleaseWidget(T widget, bool park = true)
        {
            if (widget == null || _free.Contains(widget))
            {
                return;
            }

            widget.Deactivate();

            if (park && _poolParent != null)
            {
                widget.transform.SetParent(_poolParent, false);
            }

            if (_hideReleased)
            {
                widget.gameObject.SetActive(false);
            }

            _free.Push(widget);
        }

        /// <summary>
        /// Releases every widget of the list and empties the list.
        /// </summary>
        public void ReleaseWidgets(ref List<T> widgets, bool park = true)
        {
            if (widgets == null)
            {
                return;
            }

            foreach (var widget in widgets)
            {
                ReleaseWidget(widget, park);
            }

            widgets.Clear();
        }

        public void Deinitialize()
        {
            foreach (var widget in _all)
            {
                if (widget == null)
                {
                    continue;
                }

                widget.Deinitialize();
                Object.Destroy(widget.gameObject);
            }

            _all.Clear();
            _free.Clear();
            _prefab = null;
            _poolParent = null;
            IsInitialized = false;
        }
    }
}
