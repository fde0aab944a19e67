/*
 * Shows the galaxy backdrop and fades its star particle layer as the map zooms. Init picks the
 * galaxy mesh, places the galaxy at the map's galaxy center, takes the particle renderer's
 * material and activates the zoom components. LateUpdate then reads the normalized zoom and, only
 * when it has changed, updates the particle material's _Fade and _Uniform values and toggles the
 * main renderer.
 */
using System;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.MaterialsController;
using SA.Shared.Logic.Transferable.MapLogic;
using UnityEngine;

namespace Game.GlobalMode.Visual.EntityVisuals
{
    public class GalaxyVisuals : EntityVisuals
    {
        private Material _particleSystemMaterial;
        public Material ParticleMaterial;

        public float ParticleStarSizeMin = 80;
        public float ParticleStarSizeMax = 80;

        private float _fade;
        public float FadeStart = 250;
        public float FadeEnd = 400;
        private float _uniform;
        public float UniformStart = 600;
        public float UniformEnd = 2000;

        public int MaxStars = 4000;

        public float CamRotationAngle = -30.0f;

        public MeshRenderer MainRenderer;

        public Renderer ParticleSystemRenderer;
        public Transform GalaxyTransform;
        [SerializeField]
        private MeshFilter meshFilter;

        [SerializeField]
        private Mesh galaxyMeshOld;

        [SerializeField]
        private Mesh galaxyMeshNew;

        public override void Init(GlobalMapCameraViewport viewport, SharedMaterialsController materialsController)
        {
            // A CurrentMapMesh of 0 selects the old galaxy mesh; any other value selects the new
            // one.
            meshFilter.mesh = ResourceStorageCache.Instance.CurrentMapMesh == 0 ? galaxyMeshOld : galaxyMeshNew;
            base.Init(viewport, materialsController);

            var center = GameClient.Instance.Map.GalaxyCenter;

            GalaxyTransform.position = TiledWorldConverter.ConvertToWorldFrom(new Vector3(center.X, center.Y));

            // Reading material gives the particle renderer its own instance, so the values set
            // later affect only this galaxy.
            _particleSystemMaterial = ParticleSystemRenderer.material;

            Activate();
        }

        private float _lastZ;
        protected void LateUpdate()
        {
            // Until Init has run the material is null, which also keeps LateUpdate from reading
            // the unset Viewport.
            if (_particleSystemMaterial == null)
            {
                return;
            }

            var camHeight = Viewport.NormalizedZoom;

            // Zoom changes under 0.001 skip all work; _lastZ is updated only at the end of a full
            // pass.
            if (Math.Abs(_lastZ - camHeight) < 0.001f)
            {
                return;
            }

            // Fade is written only strictly inside the range, so outside it the material keeps its
            // last value. Example with the defaults 250 and 400: zoom 325 gives 0.5.
            if (camHeight > FadeStart && camHeight < FadeEnd)
            {
                _fade = Mathf.InverseLerp(FadeStart, FadeEnd, camHeight);
                _fade = Mathf.Clamp01(_fade);
                _particleSystemMaterial.SetFloat("_Fade", _fade);
            }
            //turn off starlayer close to it, as close stars are in the merged layer.
            MainRenderer.enabled = camHeight > FadeStart;

            // Same rule for _Uniform; with the defaults 600 and 2000, zoom 1300 gives 0.5.
            if (camHeight > UniformStart && camHeight < UniformEnd)
            {
                _uniform = Mathf.InverseLerp(UniformStart, UniformEnd, camHeight);
                _uniform = Mathf.Clamp01(_uniform);
                _particleSystemMaterial.SetFloat("_Uniform", _uniform);
            }
            _lastZ = camHeight;
        }
    }
}
