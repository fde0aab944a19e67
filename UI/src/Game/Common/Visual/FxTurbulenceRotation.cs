using UnityEngine;

namespace Game.Common.Visual
{
    /// <summary>
    /// Creates a turbulence effect.
    /// </summary>
    public class FxTurbulenceRotation : MonoBehaviour
    {
        [SerializeField]
        private float _turbulenceMin = 0.03f;
        
        [SerializeField]
        private float _turbulenceMax = 0.08f;

        [SerializeField]
        private float _timeFlowMin = 0.35f;

        [SerializeField]
        private float _timeFlowMax = 0.8f;

        private Vector3 _initialLocalRotation;
        private Vector3 _turbulence = Vector3.zero;
        private Vector3 _timeFlow;
        private float _timeStamp;

        /// <summary>
        /// Calculates the random.
        /// </summary>
        /// <returns>The random.</returns>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Max value.</param>
        private static float CalculateRandom(float minValue, float maxValue)
        {
            // Uniform value in [minValue, maxValue); e.g. min 0.03, max 0.08 and Random.value 0.5
            // give 0.055.
            return Random.value * (maxValue - minValue) + minValue;
        }

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        private void OnEnable()
        {
            // The rest pose is captured on every enable, so OnDisable can restore it and the
            // wobble is added on top of it rather than accumulating.
            _initialLocalRotation = transform.localRotation.eulerAngles;
            CalculateTurbulence();
            CalculateTimeFlow();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {
            // Each axis oscillates independently; z is phase-shifted by half a second so it does
            // not start in step with x.
            Vector3 fxRot = new Vector3(_turbulence.x * Mathf.Sin(_timeFlow.x * (Time.time - _timeStamp)),
                                        _turbulence.y * Mathf.Cos(_timeFlow.y * (Time.time - _timeStamp)),
                                        _turbulence.z * Mathf.Sin(_timeFlow.z * (Time.time + 0.5f - _timeStamp)));

            Vector3 endRotation = _initialLocalRotation + fxRot;

            transform.localRotation = Quaternion.Euler(endRotation);
        }

        /// <summary>
        /// Calculates the turbulence.
        /// </summary>
        private void CalculateTurbulence()
        {
            // Amplitudes are in degrees, since the offset is added to Euler angles.
            _turbulence = new Vector3(CalculateRandom(_turbulenceMin, _turbulenceMax),
                                      CalculateRandom(_turbulenceMin, _turbulenceMax),
                                      CalculateRandom(_turbulenceMin, _turbulenceMax));
        }

        /// <summary>
        /// Calculates the time flow.
        /// </summary>
        private void CalculateTimeFlow()
        {
            _timeFlow = new Vector3(CalculateRandom(_timeFlowMin, _timeFlowMax),
                                    CalculateRandom(_timeFlowMin, _timeFlowMax),
                                    CalculateRandom(_timeFlowMin, _timeFlowMax));

            // Converts cycles per second into radians per second: a flow of 0.5 gives pi rad/s,
            // one full swing every two seconds.
            _timeFlow *= Mathf.PI * 2;
            // Time is measured from enable so the x and z sine terms start near zero and the first
            // frame does not jump.
            _timeStamp = Time.time;
        }

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        private void OnDisable()
        {
            // Restores the initial state when this object is disabled.
            transform.localRotation = Quaternion.Euler(_initialLocalRotation);
        }
    }
}
