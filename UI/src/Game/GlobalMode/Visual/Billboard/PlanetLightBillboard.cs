/*
 * Keeps a planet light sprite looking at the camera, using the direction away from Sun as its up
 * axis, and deactivates itself when it has no camera.
 */
using UnityEngine;

namespace Game.GlobalMode.Visual.Billboard
{
    public sealed class PlanetLightBillboard : MonoBehaviour
    {
        public Vector3 Sun;
        private Transform _cameraTransform;

        public void Init(Transform cameraTransform)
        {
            _cameraTransform = cameraTransform;
            gameObject.SetActive(_cameraTransform != null);
        }

        private void LateUpdate()
        {
            if (_cameraTransform == null)
            {
                gameObject.SetActive(false);
                return;
            }

            // The object is only turned while the camera's z position is below 300; above that it
            // keeps its last rotation.
            if (_cameraTransform.position.z < 300.0f)
            {
                transform.LookAt(_cameraTransform.position, (transform.position - Sun).normalized);
            }
        }
    }
}
