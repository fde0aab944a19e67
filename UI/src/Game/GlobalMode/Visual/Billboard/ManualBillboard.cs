/*
 * Billboard that refreshes only when the viewport's camera height changes, and that is set up
 * through Init(viewport) instead of Start, which is overridden to do nothing.
 */
using Game.GlobalMode.Viewport;
using UnityEngine;

namespace Game.GlobalMode.Visual.Billboard
{
    public class ManualBillboard : Billboard
    {
        private GlobalMapCameraViewport _viewport;
        private float _previousCamHeight;

        public void Init(GlobalMapCameraViewport viewport)
        {
            _viewport = viewport;
            TargetCamera = viewport.GetCamera().transform;
            Init();
        }

        protected override void Start()
        {
        }

        protected override bool CanRun()
        {
            if (_viewport != null)
            {
                var currentCamHeight = _viewport.CurrentCamHeight;
                // Changes of 0.001 or less are ignored; a larger change is stored so the next
                // frame compares against it. Without a viewport it never runs.
                if (Mathf.Abs(currentCamHeight - _previousCamHeight) > 0.001f)
                {
                    _previousCamHeight = currentCamHeight;
                    return true;
                }
            }

            return false;
        }
    }
}
