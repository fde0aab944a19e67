using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.MaterialsController;
using UnityEngine;

namespace Game.GlobalMode.Visual.ZoomVisuals
{
    /// <summary>
    /// Fades the object's renderers by zoom: the alpha of their material colour follows the
    /// curve over the normalized zoom, and a renderer whose alpha reaches zero is switched off.
    /// With shared materials the renderers use the materials controller's copy of their
    /// material, so all objects that share it fade together.
    /// </summary>
    public class ZoomFade : ZoomVisualBase
    {
        [SerializeField] private AnimationCurve _alphaByZoom = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
        [SerializeField] private Renderer[] _renderers;

        private bool _rendererDisabled;

        public void Init(GlobalMapCameraViewport viewport, SharedMaterialsController materialsController, bool useSharedMaterials)
        {
            Init(viewport);
            if (_renderers == null || _renderers.Length == 0)
            {
                _renderers = GetComponentsInChildren<Renderer>(true);
            }

            if (useSharedMaterials && materialsController != null)
            {
                foreach (var renderer in _renderers)
                {
                    if (renderer != null && renderer.sharedMaterial != null)
                    {
                        renderer.sharedMaterial = materialsController.GetMaterial(renderer.sharedMaterial);
                    }
                }
            }
        }

        /// <summary>
        /// Switches the renderers off for good (a low quality setting); zoom no longer shows them.
        /// </summary>
        public void DisableRenderer()
        {
            _rendererDisabled = true;
            SetRenderersEnabled(false);
        }

        protected override void ApplyZoom(float normalizedZoom)
        {
            if (_rendererDisabled || _renderers == null)
            {
                return;
            }

            var alpha = Mathf.Clamp01(_alphaByZoom.Evaluate(normalizedZoom));
            foreach (var renderer in _renderers)
            {
                if (renderer == null)
                {
                    continue;
                }

                renderer.enabled = alpha > 0f;
                var material = renderer.sharedMaterial;
                if (material != null)
                {
                    var color = material.color;
                    color.a = alpha;
                    material.color = color;
                }
            }
        }

        private void SetRenderersEnabled(bool enabledState)
        {
            if (_renderers == null)
            {
                _renderers = GetComponentsInChildren<Renderer>(true);
            }

            foreach (var renderer in _renderers)
            {
                if (renderer != null)
                {
                    renderer.enabled = enabledState;
                }
            }
        }
    }
}
