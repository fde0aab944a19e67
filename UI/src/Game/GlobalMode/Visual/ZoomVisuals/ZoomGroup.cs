/*
 * Shows or hides a fixed set of GameObjects depending on whether the normalized zoom from
 * ZoomVisualBase falls inside a range. The base calls ApplyZoom only when the clamped zoom has
 * changed, so the toggling happens on zoom changes rather than every frame.
 */
using UnityEngine;

namespace Game.GlobalMode.Visual.ZoomVisuals
{
    /// <summary>
    /// Shows its objects only while the normalized zoom is inside [MinZoom, MaxZoom].
    /// </summary>
    public class ZoomGroup : ZoomVisualBase
    {
        [SerializeField] private float _minZoom;
        [SerializeField] private float _maxZoom = 1f;
        [SerializeField] private GameObject[] _objects;

        protected override void ApplyZoom(float normalizedZoom)
        {
            if (_objects == null)
            {
                return;
            }

            // Both bounds are inclusive, so with the defaults 0 and 1 every clamped zoom shows the
            // objects.
            var visible = normalizedZoom >= _minZoom && normalizedZoom <= _maxZoom;
            foreach (var item in _objects)
            {
                if (item != null && item.activeSelf != visible)
                {
                    item.SetActive(visible);
                }
            }
        }
    }
}
