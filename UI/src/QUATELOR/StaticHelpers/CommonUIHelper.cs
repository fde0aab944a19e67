/*
 * Sets a layer on a game object and on every descendant, inactive ones included, and can leave
 * objects already on one chosen layer unchanged.
 */
using UnityEngine;

namespace QUATELOR.StaticHelpers
{
    public static class CommonUIHelper
    {
        public static readonly Vector3 HiddenPosition = new Vector3(0, 5000, 0); // this position uses to move a game object out of camera view

        public static void SetLayerRecursively(GameObject go, int layer)
        {
            SetLayerRecursively(go, layer, null);
        }

        public static void SetLayerRecursively(GameObject go, int layer, int? excludeLayer)
        {
            var allChildren = go.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in allChildren)
            {
                // The exclusion is checked per object against its current layer, so a child on
                // excludeLayer keeps it while that child's own children are still changed.
                if (excludeLayer.HasValue && excludeLayer.Value == child.gameObject.layer)
                {
                    continue;
                }

                child.gameObject.layer = layer;
            }
        }
    }
}
