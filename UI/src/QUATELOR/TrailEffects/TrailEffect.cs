using DG.Tweening;
using UnityEngine;

namespace QUATELOR.TrailEffects
{
    /// <summary>
    /// Flies copies of a trail element from one transform to another, one after another. The
    /// UI variant starts at a UI transform; QueueTrail starts at an object of the 3D scene and
    /// maps its position into the UI first.
    /// </summary>
    public class TrailEffect : MonoBehaviour
    {
        [SerializeField] private GameObject _elementTemplate;
        [SerializeField] private float _flightDuration = 0.8f;
        [SerializeField] private float _delayBetweenTrails = 0.05f;
        [SerializeField] private float _randomOffsetRadius = 0.1f;

        public void QueueTrailUI(Transform from, Transform to, int trails, bool randomOffset)
        {
            if (from == null)
            {
                return;
            }

            Queue(from.position, to, trails, randomOffset);
        }

        /// <summary>
        /// The start is the screen point of <paramref name="from"/> as the main camera sees it.
        /// </summary>
        public void QueueTrail(Transform from, Transform to, int trails, bool randomOffset)
        {
            if (from == null)
            {
                return;
            }

            var worldCamera = Camera.main;
            var uiCamera = UICamera.mainCamera;
            var start = from.position;
            if (worldCamera != null && uiCamera != null && worldCamera != uiCamera)
            {
                var screenPoint = worldCamera.WorldToScreenPoint(start);
                screenPoint.z = 0f;
                start = uiCamera.ScreenToWorldPoint(screenPoint);
            }

            Queue(start, to, trails, randomOffset);
        }

        private void Queue(Vector3 start, Transform to, int trails, bool randomOffset)
        {
            if (_elementTemplate == null || to == null)
            {
                return;
            }

            for (int i = 0; i < trails; i++)
            {
                var element = Instantiate(_elementTemplate, transform, false);
                var position = start;
                if (randomOffset)
                {
                    var offset = Random.insideUnitCircle * _randomOffsetRadius;
                    position += new Vector3(offset.x, offset.y, 0f);
                }

                element.transform.position = position;
                element.SetActive(true);
                element.transform.DOMove(to.position, _flightDuration)
                       .SetDelay(i * _delayBetweenTrails)
                       .OnComplete(() => Destroy(element));
            }
        }
    }
}
