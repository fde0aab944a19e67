using System;
using DG.Tweening;
using UnityEngine;

namespace Game.Common.Visual
{
    /// <summary>
    /// Moves a transform to a new random offset around its local position once per period, tweening
    /// there with DOTween over that period. The base position is captured when the component is
    /// enabled.
    /// </summary>
    public class Shake : MonoBehaviour
    {
        public Transform TargetTransform;

        public float shakeDuration;

        [Range(0,1)]
        public float shakeDurationRandomness;
        public Vector3 shakeAmount;

        public float decreaseFactor = 1;

        private Vector3 originalPos;
        private float timer;
        private Vector3 currentWaypoint;

        private void Awake()
        {
            if (TargetTransform == null)
                TargetTransform = GetComponent<Transform>();
        }

        private void OnEnable()
        {
            originalPos = TargetTransform.localPosition;
        }

        private void Update()
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                // With shakeDuration 0.2 and shakeDurationRandomness 0.5, the period falls between
                // 0.1 and 0.2 seconds. The countdown is scaled by decreaseFactor, so a factor of 2
                // picks the next waypoint halfway through the current tween.
                timer = shakeDuration - shakeDuration * UnityEngine.Random.Range(0f, shakeDurationRandomness);
                var dir = UnityEngine.Random.insideUnitSphere;
                dir.x *= shakeAmount.x;
                dir.y *= shakeAmount.y;
                dir.z *= shakeAmount.z;
                currentWaypoint = originalPos + dir;
                TargetTransform.DOLocalMove(currentWaypoint, timer);
            }
        }
    }
}
