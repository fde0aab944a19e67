/*
 * Places a camera container on a sphere around a render object, using a distance and horizontal
 * and vertical angles. It then aims the container at the object or gives it a fixed rotation, sets
 * the object's rotation, and restricts lights and layers for mask rendering. Both objects must be
 * supplied through SetCamera and SetCenterObject; until then, SetNewProperties only stores values.
 * MovingCameraComponent reads FieldOfView as its blend target.
 */
using System;
using QUATELOR.StaticHelpers;
using UnityEngine;

namespace Core.Utilities.Other
{
    [ExecuteInEditMode]
    public class SpringArmCameraComponent : MonoBehaviour
    {
        [SerializeField] private float _distance;

        /// <summary>
        /// Both angles are in degrees.
        /// </summary>
        [Range(0f, 360f)] [SerializeField] private float _cameraAngleH;
        [Range(0f, 360f)] [SerializeField] private float _cameraAngleV;

        [SerializeField] private Vector3 _cameraContainerRotation;
        [SerializeField] private Vector3 _renderObjectRotation;


        [SerializeField] private UnityEngine.GameObject _renderObject;
        [SerializeField] private UnityEngine.GameObject _cameraContainerObject;

        [SerializeField] private bool _lockLookOnObject;

        /// <summary>
        /// Target field of view that MovingCameraComponent blends toward while moving to this arm's
        /// camera point.
        /// </summary>
        [SerializeField] public float FieldOfView = 20f;
        
        protected void Update()
        {
        }


        private void LookAtObject()
        {
            _cameraContainerObject.transform.LookAt(_renderObject.transform);
        }

        private void SetMaskInLight(UnityEngine.GameObject gameObj)
        {
            // Walks every descendant but not the object itself, so a Light on the root is not
            // changed. Each descendant Light's culling mask is set to only the MaskRenderer layer.
            foreach (Transform child in gameObj.transform)
            {
                if (child.gameObject.GetComponent<Light>() != null)
                {
                    int layer = LayerMask.NameToLayer("MaskRenderer");
                    child.gameObject.GetComponent<Light>().cullingMask = 1 << layer;
                }

                SetMaskInLight(child.gameObject);
            }
        }

        public void SetCamera(UnityEngine.GameObject cameraContainer)
        {
            _cameraContainerObject = cameraContainer;
        }


        public void SetCenterObject(UnityEngine.GameObject centerObject)
        {
            _renderObject = centerObject;
        }

        /// <summary>
        /// Values are always stored, but they are applied only once both objects are set.
        /// </summary>
        public void SetNewProperties(float distance, float cameraAngleH, float cameraAngleV,
            Vector3 cameraRotation, Vector3 centerObjectRotation, bool lockOnObject = true)
        {
            this._distance = distance;
            this._cameraAngleH = cameraAngleH;
            this._cameraAngleV = cameraAngleV;
            this._cameraContainerRotation = cameraRotation;
            this._renderObjectRotation = centerObjectRotation;
            this._lockLookOnObject = lockOnObject;

            if (_renderObject != null && _cameraContainerObject != null)
            {
                ApplyNewProperties();
            }
        }

        [ContextMenu("ApplyProperties")]
        private void ApplyNewProperties()
        {
            // 0.017453292 converts degrees to radians.
            var hRad = Math.Sin((0.017453292f * _cameraAngleH));
            var hRadcos = Math.Cos((0.017453292f * _cameraAngleH));
            var vRadcos = Math.Cos((0.017453292f * _cameraAngleV));
            var vRad = Math.Sin((0.017453292f * _cameraAngleV));
            
            // Spherical placement: V is measured from the vertical axis and H turns around it.
            // With V 90, H 0 and distance 5, the offset is 5 on x and 0 on y and z. With V 0, the
            // camera sits 5 directly above. The horizontal offset for z is held in newY, and the
            // vertical one in newZ.
            var newX = _renderObject.transform.localPosition.x + vRad* hRadcos * _distance;
            var newY = _renderObject.transform.localPosition.z + vRad * hRad * _distance;

            var newZ = _renderObject.transform.localPosition.y + vRadcos * _distance;

            
            _cameraContainerObject.transform.localPosition =
                new Vector3(Convert.ToSingle(newX),
                    Convert.ToSingle(newZ),
                    Convert.ToSingle(newY));

            Debug.LogError(_cameraContainerObject.transform.localPosition);

            // LookAt aims in world space, replacing any stored container rotation.
            if (_lockLookOnObject)
            {
                LookAtObject();
            }
            else
            {
                _cameraContainerObject.transform.localRotation =
                    Quaternion.Euler(_cameraContainerRotation);
            }


            // The rotation is written only when it differs from the stored one.
            if (_renderObject.transform.localRotation != Quaternion.Euler(_renderObjectRotation))
            {
                _renderObject.transform.localRotation = Quaternion.Euler(_renderObjectRotation);
            }


            
            SetMaskInLight(gameObject);
            // The render object and the MaskRenderer layer index are handed to
            // CommonUIHelper.SetLayerRecursively.
            CommonUIHelper.SetLayerRecursively(_renderObject, LayerMask.NameToLayer("MaskRenderer"));
        }
    }
}
