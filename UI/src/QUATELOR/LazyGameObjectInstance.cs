using Core;
using Core.Resources.Dynamic;
using UnityEngine;

namespace QUATELOR
{
    /// <summary>
    /// A prefab from the resources that is made under its parent, at its local position, the first time Instance is
    /// read (or when LoadInstance is called), and destroyed again by Release. Instance is null when the prefab has no
    /// T component.
    /// </summary>
    public class LazyGameObjectInstance<T> where T : Component
    {
        private readonly string _resourceName;
        private readonly Transform _parent;
        private readonly Vector3 _localPosition;
        private T _instance;

        public LazyGameObjectInstance(string resourceName, Transform parent, Vector3 localPosition)
        {
            _resourceName = resourceName;
            _parent = parent;
            _localPosition = localPosition;
        }

        public bool IsLoaded => _instance != null;

        public T Instance
        {
            get
            {
                if (_instance == null)
                {
                    LoadInstance();
                }

                return _instance;
            }
        }

        public void Release()
        {
            if (_instance != null)
            {
                Object.Destroy(_instance.gameObject);
            }

            _instance = null;
        }

        protected void LoadInstance()
        {
            if (_instance != null)
            {
                return;
            }

            var prefab = MainResources.GetResourceDirectStatic<GameObject>(_resourceName);
            if (prefab == null)
            {
                return;
            }

            var go = Object.Instantiate(prefab, _parent, false);
            go.transform.localPosition = _localPosition;
            _instance = go.GetComponent<T>();
        }
    }
}
