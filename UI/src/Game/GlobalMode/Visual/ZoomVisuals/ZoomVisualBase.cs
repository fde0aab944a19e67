/*
 * Drives visuals that depend on the zoom. Init stores the viewport, Activate turns updates on and
 * applies the current zoom at once, and LateUpdate then re-applies it each frame until Deactivate
 * or Uninit. ApplyZoom receives only clamped values that differ from the last value it was given.
 */
using Game.GlobalMode.Viewport;
using UnityEngine;

namespace Game.GlobalMode.Visual.ZoomVisuals
{
    /// <summary>
    /// A galaxy-map visual that follows the camera zoom: once initialised with the viewport and
    /// activated, it applies the normalized zoom (0 nearest, 1 farthest) every frame until
    /// deactivated.
    /// </summary>
    public abstract class ZoomVisualBase : MonoBehaviour
    {
        /// <summary>
        /// -1 lies outside the clamped range 0..1, so after a reset the next Refresh always calls
        /// ApplyZoom.
        /// </summary>
        private float _lastZoom = -1f;

        protected GlobalMapCameraViewport Viewport { get; private set; }

        public bool Active { get; private set; }

        public void Init(GlobalMapCameraViewport viewport)
        {
            Viewport = viewport;
            _lastZoom = -1f;
        }

        public virtual void Activate()
        {
            Active = true;
            _lastZoom = -1f;
            Refresh();
        }

        public virtual void Deactivate()
        {
            Active = false;
        }

        public virtual void Uninit()
        {
            Deactivate();
            Viewport = null;
        }

        protected virtual void LateUpdate()
        {
            Refresh();
        }

        private void Refresh()
        {
            if (!Active || Viewport == null)
            {
                return;
            }

            var zoom = Mathf.Clamp01(Viewport.NormalizedZoom);
            // Changes below 0.0001 are ignored, so a still camera causes no ApplyZoom calls.
            if (Mathf.Abs(zoom - _lastZoom) < 0.0001f)
            {
                return;
            }

            _lastZoom = zoom;
            ApplyZoom(zoom);
        }

        protected abstract void ApplyZoom(float normalizedZoom);
    }
}
