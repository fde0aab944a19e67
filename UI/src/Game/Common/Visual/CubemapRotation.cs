/*
 * Spins a material's cube mapping by writing a time-driven rotation into the renderer's
 * MappingRotation shader matrix each frame.
 */
using UnityEngine;

namespace Game.Common.Visual
{
    public class CubemapRotation : MonoBehaviour
    {
        private Renderer rend;

        [SerializeField] private float _offset;

        [SerializeField] private bool _sharedMat;
        
        public float Speed = 1;
        
        [SerializeField] private bool _animateOffset = true;

        void Start()
        {
            rend = GetComponent<Renderer>();
        }

        [ContextMenu("Update")]
        void Update () {
            // At Speed 1 the angle grows by one degree per second.
            if (_animateOffset) _offset += 1 * Time.deltaTime * Speed;

            var rot = Quaternion.Euler(0, _offset, _offset);
            var trs = new Matrix4x4();
            trs.SetTRS(Vector3.zero, rot, new Vector3(1, 1, 1));

            // When Update is run from the context menu outside play mode, Start has not run, so
            // the renderer is fetched here.
            if (rend == null) Start();

            if (!_sharedMat)
                rend.material.SetMatrix("MappingRotation", trs);
            else
                rend.sharedMaterial.SetMatrix("MappingRotation", trs);
           
        }

    }
}
