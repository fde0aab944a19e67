using UnityEngine;

namespace Game.Common.Visual
{
    /// <summary>
    /// A type of Fullscreen billboarding for planets mesh
    /// </summary>
    public class PlanetUIBillboard : MonoBehaviour
    {

        public Vector3 Sun;

        private Transform _cameraTransform;

        // Use this for initialization
        protected void Start()
        {
            _cameraTransform = UICamera.mainCamera.transform;
        }

        // Update is called once per frame
        protected void LateUpdate()
        {
            // Billboarding only applies while the camera z is below 300.
            if (_cameraTransform.position.z < 300)
            {
                // Faces the camera with up pointing away from the sun, so the lit side stays
                // toward Sun.
                transform.LookAt(_cameraTransform.position, -(transform.position - Sun).normalized);
            }
        }
    }
}
