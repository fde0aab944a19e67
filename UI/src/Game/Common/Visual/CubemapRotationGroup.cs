/*
 * Applies one time-driven rotation about the Y and Z axes to the MappingRotation shader matrix of
 * every listed mesh renderer, each through its own material instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Common.Visual
{
    public class CubemapRotationGroup : MonoBehaviour
    {
        private Renderer rend;

        [SerializeField] private float _offset;

        [SerializeField] private bool _sharedMat;
        
        [SerializeField] private List<MeshRenderer> _meshRenderers;

        public float Speed = 1;
        
        [SerializeField] private bool _animateOffset = true;

        void Start()
        {
            rend = GetComponent<Renderer>();
        }

        [ContextMenu("Update")]
        void Update () {
            // Without an assigned list, nothing is built or animated.
            if (_meshRenderers == null) return;
            
            var rot = Quaternion.Euler(0, _offset, _offset);
            var trs = new Matrix4x4();
            trs.SetTRS(Vector3.zero, rot, new Vector3(1, 1, 1));
            
            // The matrix is already built, so renderers get the angle from before this frame's
            // increment.
            if (_animateOffset) 
                _offset += 1 * Time.deltaTime * Speed;

              for (int i = 0; i < _meshRenderers.Count; i++)
            {
                _meshRenderers[i].material.SetMatrix("MappingRotation", trs);
            }
            
        }

    }
}
