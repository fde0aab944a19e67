/*
 * Fits a tutorial highlight to a UIRect. Setup applies the sorting order to every child particle
 * renderer, parents the object to the rect and calls ResizeToRect. ResizeToRect either builds a
 * quad mesh from the rect's world corners or uses the given mesh and moves the object to corner 0.
 * It then places the corner, edge-midpoint and outer highlight markers, reading corners as 0
 * bottom-left, 1 top-left, 2 top-right and 3 bottom-right. Update repeats the resize every frame
 * when alwaysRefresh was set, or once after ForceUpdate.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace QUATELOR.Particles
{
    public class NParticleInterfaceContainer : NParticleBaseContainer
    {
        [SerializeField] private UIRect _uiRect;
        public Transform AttentionMarkerEffectRoot;
        public Transform AttentionMarkerTopRight;    
        public Transform AttentionMarkerTopLeft;     
        public Transform AttentionMarkerBottomLeft;  
        public Transform AttentionMarkerBottomRight; 
        public Transform AttentionMarkerTop; 
        public Transform AttentionMarkerLeft;        
        public Transform AttentionMarkerBottom;    
        public Transform AttentionMarkerRight;

        public Transform BigHighlightTopLeft;
        public Transform BigHighlightTopRight;
        public Transform BigHighlightBottomRight;
        public Transform BigHighlightBottomLeft;
        public Transform BigHighlightOutterTopLeft;
        public Transform BigHighlightOutterTopRight;
        public Transform BigHighlightOutterBottomRight;
        public Transform BigHighlightOutterBottomLeft;        

        /// <summary>
        /// Set by ForceUpdate and cleared only at the end of ResizeToRect; if the rect is null,
        /// ResizeToRect returns first and the flag stays set.
        /// </summary>
        private bool _isDirty;
        private bool _alwaysRefresh;
        /// <summary>
        /// World distance by which each outer marker is pushed diagonally away from its corner;
        /// with 1, a top-left corner at (2,5) puts the outer top-left marker at (1,6).
        /// </summary>
        [SerializeField] private float
          _bigEffectOffset = 1f;

        [ContextMenu("Execute")]
        public void ForceUpdate()
        {
            _isDirty = true;
        }
        /// <summary>
        /// Unlike the base Setup, this overload neither activates the object nor resets its local
        /// position, because both ResizeToRect branches set the world position themselves. A null
        /// mesh asks for a quad built from the rect.
        /// </summary>
        public void Setup(UIRect uiRect, bool alwaysRefresh = false, int sortingOrder = 15, Mesh mesh = null)
        {
            _alwaysRefresh = alwaysRefresh;

            try
            {
                foreach (var particleSystem in ParticleSystems)
                {
                    particleSystem.GetComponent<Renderer>().sortingOrder = sortingOrder;
                }

                transform.parent = uiRect.transform;
                transform.localScale = Vector3.one;        

                ResizeToRect(uiRect, mesh);
            }
            catch (Exception e)
            {
                uLogger.Log($"Error setting up particle: {e}", uLogLevel.Error);
            }
        }

        /// <summary>
        /// Builds a two-triangle quad: the object moves to corner 0 and the other corners become
        /// offsets from it. Corners (10,10),(10,12),(13,12),(13,10) give position (10,10) and
        /// vertices (0,0),(0,2),(3,2),(3,0). The passed array is changed in place.
        /// </summary>
        protected void RecreateMesh(Vector3[] rectCorners)
        {
            Mesh mesh = MeshFiltered.mesh;
            // With no mesh on the filter, a new one is assigned and read back through sharedMesh,
            // so the same instance is cleared and filled below.
            if (mesh == null)
            {
                MeshFiltered.mesh = new Mesh();
                mesh = MeshFiltered.sharedMesh;
            }
            mesh.Clear();

            transform.position = rectCorners[0];
            rectCorners[1] -= rectCorners[0];
            rectCorners[2] -= rectCorners[0];
            rectCorners[3] -= rectCorners[0];
            rectCorners[0] = Vector3.zero;

            mesh.vertices = rectCorners;
            // The two triangles share the diagonal from corner 0 to corner 2 and together cover
            // the rectangle.
            mesh.triangles = new[] {
                0, 1, 2,
                0, 2, 3
            };
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();

            MeshFiltered.mesh = mesh;
        }

        /// <summary>
        /// Only moves the object to the rect's corner 0; ResizeToRect assigns the mesh itself
        /// before calling this.
        /// </summary>
        protected override void RefreshMesh()
        {
            if (_uiRect == null)
            {
                return;
            }

            Vector3[] corners = _uiRect.worldCorners;
            transform.position = corners[0];
        }

        private void Update()
        {
            // With alwaysRefresh the highlight follows a moving or resizing rect; when CachedMesh
            // is null, each of these calls builds the quad again.
            if(_isDirty || _alwaysRefresh)
            {
                ResizeToRect(_uiRect, CachedMesh);
            }
        }
        private void ResizeToRect(UIRect uiRect,Mesh mesh = null)
        {
            // Both values are stored before the null check, so Update reuses them, including a
            // null rect.
            CachedMesh = mesh;
            _uiRect = uiRect;

            if (_uiRect == null)
            {
                return;
            }

            // A null mesh means a quad that matches the rect; otherwise the given mesh is used as
            // is and only the position follows the rect.
            if (mesh == null)
            {
                RecreateMesh(_uiRect.worldCorners);
            }
            else
            {
                MeshFiltered.mesh = CachedMesh;
                RefreshMesh();
            }

            AttentionMarkerTopLeft.position = _uiRect.worldCorners[1];
            AttentionMarkerTopRight.position = _uiRect.worldCorners[2];
            AttentionMarkerBottomRight.position = _uiRect.worldCorners[3];
            AttentionMarkerBottomLeft.position = _uiRect.worldCorners[0];

            // Each edge marker sits halfway between two corner markers; top-left (0,2) and
            // top-right (4,2) put the top marker at (2,2).
            AttentionMarkerTop.position = Vector3.Lerp(AttentionMarkerTopLeft.position, AttentionMarkerTopRight.position, 0.5f);
            AttentionMarkerBottom.position = Vector3.Lerp(AttentionMarkerBottomLeft.position, AttentionMarkerBottomRight.position, 0.5f);
            AttentionMarkerLeft.position = Vector3.Lerp(AttentionMarkerTopLeft.position, AttentionMarkerBottomLeft.position, 0.5f);
            AttentionMarkerRight.position = Vector3.Lerp(AttentionMarkerTopRight.position, AttentionMarkerBottomRight.position, 0.5f);

            BigHighlightTopLeft.position = _uiRect.worldCorners[1];
            BigHighlightTopRight.position = _uiRect.worldCorners[2];
            BigHighlightBottomRight.position = _uiRect.worldCorners[3];
            BigHighlightBottomLeft.position = _uiRect.worldCorners[0];

            BigHighlightOutterTopLeft.position = new Vector3(BigHighlightTopLeft.position.x - _bigEffectOffset, BigHighlightTopLeft.position.y + _bigEffectOffset, BigHighlightTopLeft.position.z);
            BigHighlightOutterBottomLeft.position = new Vector3(BigHighlightBottomLeft.position.x - _bigEffectOffset, BigHighlightBottomLeft.position.y - _bigEffectOffset, BigHighlightBottomLeft.position.z);
            BigHighlightOutterTopRight.position = new Vector3(BigHighlightTopRight.position.x + _bigEffectOffset, BigHighlightTopRight.position.y + _bigEffectOffset, BigHighlightTopRight.position.z);
            BigHighlightOutterBottomRight.position = new Vector3(BigHighlightBottomRight.position.x + _bigEffectOffset, BigHighlightBottomRight.position.y - _bigEffectOffset, BigHighlightTopRight.position.z);
     
            _isDirty = false;
        }

        private void ResizeTransform(Vector3[] rectCorners)
        {
            float width = rectCorners[2].x - rectCorners[0].x;
            float height = rectCorners[0].y - rectCorners[2].y;
            
            Vector3 position = new Vector3(rectCorners[0].x + width/2f, rectCorners[2].y + height/2f);
            
            transform.localScale = new Vector3(width, height, 1);
            transform.position = position;
        }
    }
}
