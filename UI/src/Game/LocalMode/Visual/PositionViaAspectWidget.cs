/*
 * Places the object at a local position blended from inspector-set samples keyed by screen aspect
 * ratio, once in Start or on demand from the component's context menu. The two samples closest to
 * width/height are interpolated linearly by where the screen aspect lies between their aspects.
 */
using System;
using System.Linq;

using UnityEngine;

namespace Game.LocalMode.Visual
{
    public class PositionViaAspectWidget : MonoBehaviour
    {
        [SerializeField] private PositionViaAspectProperty[] _positionViaAspectProperties;

        #region MonoBehaviour

        private void Start()
        {
            SetPositionAccrodingToAspect();
        }

        #endregion

        [ContextMenu("SetPositionAccrodingToAspect")]
        private void SetPositionAccrodingToAspect()
        {
            float screenAspect = (float) Screen.width / Screen.height;
            float realAspect = screenAspect;
            // After sorting by distance the first entry is the closest. Example: samples 1.33 and
            // 1.78 with a screen of 1.7 give t = (1.7-1.78)/(1.33-1.78) ≈ 0.18; a screen of 2.0
            // gives a negative t, which Vector3.Lerp clamps to 0, so the closest sample's position
            // is used.
            var orderedAspects = _positionViaAspectProperties.OrderBy(q => Mathf.Abs(q.Aspect - realAspect));
            var twoClosiestAspects = new PositionViaAspectProperty[2];
            int i = 0;
            foreach (var aspectProperty in orderedAspects)
            {
                twoClosiestAspects[i] = aspectProperty;
                ++i;
                if (i > 1)
                    break;
            }

            var position = Vector3.Lerp(twoClosiestAspects[0].Position, twoClosiestAspects[1].Position,
                (realAspect - twoClosiestAspects[0].Aspect) / (twoClosiestAspects[1].Aspect - twoClosiestAspects[0].Aspect));
            this.transform.localPosition = position;
        }

        [Serializable]
        public class PositionViaAspectProperty
        {
            public float Aspect;
            public Vector3 Position;

        }
    }
}
