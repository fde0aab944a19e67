/*
 * Feeds a rotation matrix named "MappingRotation" to the renderer's shared material, adding
 * rotationSpeed to the rotation each frame, and also runs in the editor. The matrix is sent only
 * when the rotation has changed; the previous value starts at float.MinValue, so the first Update
 * always sends it.
 */
using DG.Tweening;
using UnityEngine;

namespace Core.Utilities.Other
{
    [ExecuteInEditMode]
    public class MappingRotation : MonoBehaviour
    {
        public Vector3 rotation;
        public Vector3 rotationSpeed;
        private Material material;
        private Vector3 _prevRotation = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        void Start()
        {
            material = GetComponent<MeshRenderer>().sharedMaterial;
        }
        void Update()
        {
            rotation += rotationSpeed * RealTime.deltaTime;

            if(rotation != _prevRotation)
            {
                _prevRotation = rotation;
                material = GetComponent<MeshRenderer>().sharedMaterial;
                material.SetMatrix("MappingRotation", Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(rotation), Vector3.one));
            }
        }
    }
}
