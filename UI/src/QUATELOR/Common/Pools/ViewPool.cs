using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using UnityEngine;

namespace QUATELOR.Common.Pools
{
    /// <summary>
    /// Pool of MVVM views made from one prefab. A view is created and initialized when the pool has none free; the
    /// caller activates it. On release it is deactivated at once and hidden; the pool deinitializes and destroys all
    /// its views on Deinitialize.
    /// </summary>
    public class ViewPool<T> where T : MonoBehaviour, IViewBase
    {
        private readonly Stack<T> _free = new Stack<T>();
        private readonly List<T> _all = new List<T>();

        private T _prefab;

        public bool IsInitialized { get; private set; }

        /// <param name="prefab">View every instance is made from</param>
        /// <param name="prewarmCount">How many views are made up front</param>
        public void Initialize(T prefab, int prewarmCount = 0)
        {
            _prefab = prefab;
            IsInitialized = true;

            for (int i = 0; i < prewarmCount; i++)
            {
                var view = Create(null);
                if (view == null)
                {
                    break;
                }

                view.gameObject.SetActive(false);
                _free.Push(view);
            }
        }

        public T GetView(Transform parent)
        {
            if (!IsInitialized || _prefab == null)
            {
                return null;
            }

            T view = null;
            while (_free.Count > 0 && view == null)
            {
                view = _free.Pop();
            }

            if (view == null)
            {
                view = Create(parent);
            }
            else if (view.transform.parent != parent)
            {
                view.transform.SetParent(parent, false);
            }

            view.gameObject.SetActive(true);
            return view;
        }

        public void ReleaseView(T view)
        {
            if (view == null || _free.Contains(view))
            {
                return;
            }

            view.Deactivate(true);
            view.gameObject.SetActive(false);
            _free.Push(view);
        }

        public void Deinitialize()
        {
            foreach (var view in _all)
            {
                if (view == null)
                {
                    continue;
                }

                view.Deinitialize();
                Object.Destroy(view.gameObject);
            }

            _all.Clear();
            _free.Clear();
            _prefab = null;
            IsInitialized = false;
        }

        private T Create(Transform parent)
        {
            if (_prefab == null)
            {
                return null;
            }

            T view = parent != null ? Object.Instantiate(_prefab, parent, false) : Object.Instantiate(_prefab);
            view.Initialize();
            _all.Add(view);
            return view;
        }
    }
}
