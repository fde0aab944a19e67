using UnityEngine;

namespace Core
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The object's place in the scene hierarchy: the names from the root down, joined by '/'.
        /// </summary>
        public static string GetPath(this Transform transform)
        {
            string path = transform.name;
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }

            return path;
        }
    }
}
