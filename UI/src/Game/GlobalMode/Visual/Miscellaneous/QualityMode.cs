/*
 * Turns off the renderer through a sibling ZoomFade when the quality this object needs is above
 * the target quality.
 */
using UnityEngine;
using Game.GlobalMode.Visual.ZoomVisuals;

namespace Game.GlobalMode.Visual.Miscellaneous
{
    public class QualityMode : MonoBehaviour
    {
        [SerializeField]
        protected VisualQuality QualityToEnable;

        private ZoomFade _zoomFade;

        public void UpdateQuality(float crossFadeDuration, VisualQuality targetQuality)
        {
            if (_zoomFade == null)
            {
                // Fetches ZoomFade on first use if Init was not called; without one, the call does
                // nothing.
                _zoomFade = GetComponent<ZoomFade>();
                if (_zoomFade == null)
                {
                    return;
                }
            }

            // Compares the enum values; this method only ever disables and never turns the
            // renderer back on.
            if (QualityToEnable > targetQuality)
            {
                _zoomFade.DisableRenderer();
            }
        }

        public void Init()
        {
            _zoomFade = GetComponent<ZoomFade>();
        }
    }
}
