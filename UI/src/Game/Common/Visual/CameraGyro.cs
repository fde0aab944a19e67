/*
 * Tilts this object in response to the device gyroscope, relative to the attitude read at Start,
 * scaled by sensitivity and clamped per axis. The gyroscope is switched on only while the
 * component is enabled.
 */
using UnityEngine;

namespace Game.Common.Visual
{
    public class CameraGyro : MonoBehaviour {

        public float sensitivity = 0.2f;
        public float maxYRotation = 20f;
        public float maxXRotation = 20f;

        private Quaternion inverseInitialRotation;
        private void OnEnable()
        {
            UnityEngine.Input.gyro.enabled = true;
        }

        private void OnDisable()
        {
            UnityEngine.Input.gyro.enabled = false;
        }
	
        private void Start()
        {
            inverseInitialRotation = Quaternion.Inverse(UnityEngine.Input.gyro.attitude);
        }
	
	
        private void Update()
        {
            Quaternion attitude = UnityEngine.Input.gyro.attitude;
            // Multiplying by the inverse of the starting attitude gives the rotation since Start.
            // Below, the y angle drives rotation about X and the x angle drives rotation about Y.
            Quaternion rotation = attitude * inverseInitialRotation;

            // Example: a 30 degree tilt with sensitivity 0.2 gives 6 degrees, inside the default
            // 20 degree clamp.
            Vector3 euler = NormalizeEuler(rotation.eulerAngles) * sensitivity;
            transform.localRotation = Quaternion.Euler(
                Mathf.Clamp(euler.y, -maxXRotation, maxXRotation),
                Mathf.Clamp(euler.x, -maxYRotation, maxYRotation),
                0);
        }


        private Vector3 NormalizeEuler(Vector3 euler)
        {
            Vector3 toRet;
            toRet.x = NormalizeAngle(euler.x);
            toRet.y = NormalizeAngle(euler.y);
            toRet.z = NormalizeAngle(euler.z);

            return toRet;
        }

        /// <summary>
        /// Wraps the angle into the range -180 to 180 so that small tilts stay small: 350 becomes
        /// -10.
        /// </summary>
        private float NormalizeAngle(float x)
        {
            while (x > 180)
                x -= 360;
            while (x < -180)
                x += 360;
            return x;
        }
    }
}
