using Core.Resources.Dynamic;
using UnityEngine;

namespace Core.Utilities.GameObject
{
    /// <summary>
    /// Creating UI and scene objects from prefabs: by Resources path under a parent, or copies of
    /// objects at hand.
    /// </summary>
    public static class GameObjectUtilities
    {
        public static T Instantiate<T>(this T original) where T : Object
        {
            return Object.Instantiate(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Object.Instantiate(original, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Object.Instantiate(original, parent);
        }

        /// <summary>
        /// An instance of the prefab at the Resources path, as a child of parent (NGUI keeps its
        /// layer and scale right); null when the prefab is missing.
        /// </summary>
        public static UnityEngine.GameObject Create(string path, UnityEngine.GameObject parent)
        {
            var prefab = MainResources.GetResourceDirectStatic<UnityEngine.GameObject>(path);
            if (prefab == null)
            {
                return null;
            }

            return parent != null ? NGUITools.AddChild(parent, prefab) : Object.Instantiate(prefab);
        }

        public static T Create<T>(string path, UnityEngine.GameObject parent) where T : Component
        {
            var instance = Create(path, parent);
            return instance != null ? instance.GetComponent<T>() : null;
        }

        /// <summary>
        /// Puts the prefab folder + name (or folder + defaultName when that one is missing) under
        /// parent, replacing what an earlier call put there; nothing changes when the path is the
        /// same as last time (kept in currentPath).
        /// </summary>
        public static void InstantiatePrefab(string folder, string name, string defaultName, ref string currentPath,
            UnityEngine.GameObject parent)
        {
            var path = folder + name;
            if (path == currentPath && parent != null && parent.transform.childCount > 0)
            {
                return;
            }

            if (parent != null)
            {
                DestroyRuntimeObjects(parent.transform);
            }

            var instance = string.IsNullOrEmpty(name) ? null : Create(path, parent);
            if (instance == null)
            {
                path = folder + defaultName;
                instance = Create(path, parent);
            }

            currentPath = instance != null ? path : string.Empty;
        }

        /// <summary>
        /// Destroys the children of parent.
        /// </summary>
        public static void DestroyRuntimeObjects(Transform parent)
        {
            if (parent == null)
            {
                return;
            }

            for (var i = parent.childCount - 1; i >= 0; i--)
            {
                var child = parent.GetChild(i);
                child.parent = null;
                Object.Destroy(child.gameObject);
            }
        }
    }
}
