/*
 * Spins its object about the Z axis at AngularSpeed degrees per second, after a random turn at
 * start.
 */
using UnityEngine;

namespace QUATELOR.Common
{
    public class CircleRotator : MonoBehaviour
    {
        [SerializeField] private float _angularSpeed = -30.0f;
        [SerializeField] private float _randomAngle = 0.0f;

        private Transform _transformOwn;

        public float AngularSpeed
        {
            get { return this._angularSpeed;}
            set { _angularSpeed = value; }
        }

        private void Awake()
        {
            this._transformOwn = this.gameObject.transform;
        }

        private void Start()
        {
            float randomPercent = Random.Range(0.0f, 1.0f);
            // The start turn is a random fraction of _randomAngle, so 90 gives anywhere from 0 to
            // 90 degrees and the default 0 gives none.
            float angle = _randomAngle * randomPercent;
            this._transformOwn.Rotate(0.0f, 0.0f, angle);
        }

        private void Update()
        {
            // Multiplying by deltaTime ties the turn to elapsed time rather than frames: at -30, a
            // 0.5 s frame turns -15 degrees.
            this._transformOwn.Rotate(0.0f, 0.0f, _angularSpeed * Time.deltaTime);
        }

        public void SetAngularSpeed(float speed)
        {
            _angularSpeed = speed;
        }
    }
}
