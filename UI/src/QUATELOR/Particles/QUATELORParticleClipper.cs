/*
 * Applies the clipping of UIPanels to particle systems. On enable it caches the child particle
 * systems, the UIWidget on this object and that widget's panel. Each Update it stores each
 * particle renderer's material instance once. It then walks from that panel up through
 * parentPanel, writing a clipping panel's rectangle, softness and rotation into the _ClipRange0
 * and _ClipArgs0 shader properties. Disabling clears the caches, so the next enable looks
 * everything up again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Particles
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(ParticleSystem))]
    public class QUATELORParticleClipper : MonoBehaviour
    {
        /// <summary>
        /// Shader property IDs shared by every clipper and filled once; each array holds a single
        /// entry, so only the first clipping panel found is ever written.
        /// </summary>
        private static int[] _clipRange;
        private static int[] _clipArgs;

        private ParticleSystem[] _particleSystems;
        private Dictionary<ParticleSystem, Material> _particleMaterials;
        private UIPanel _panel;
        private UIWidget _widget;
        private bool _initialized;

        /// <summary>
        /// With forced, the lookups run again, but fields that are already set are kept, so in
        /// practice only the panel reference is refreshed.
        /// </summary>
        private void Init(bool forced = false)
        {
            if (_initialized && !forced)
            {
                return;
            }

            if (_clipRange == null)
            {
                _clipRange = new[] { Shader.PropertyToID("_ClipRange0") };
            }

            if (_clipArgs == null)
            {
                _clipArgs = new[] { Shader.PropertyToID("_ClipArgs0") };
            }

            if (_particleSystems == null)
            {
                _particleSystems = GetComponentsInChildren<ParticleSystem>();
            }

            if (_particleMaterials == null)
            {
                _particleMaterials = new Dictionary<ParticleSystem, Material>();
            }

            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }

            // If the widget has no panel when this runs, _panel stays null and Update does nothing
            // until the clipper is enabled again.
            if (_widget != null && _widget.panel != null)
            {
                _panel = _widget.panel;
            }

            _initialized = true;
        }

        private void Deinit()
        {
            _particleSystems = null;
            // The dictionary is emptied rather than dropped, so material instances are gathered
            // again after the next enable.
            _particleMaterials.Clear();
            _panel = null;
            _widget = null;
            _initialized = false;
        }

        private void Update()
        {
            if (_initialized == false || _panel == null || _widget == null)
            {
                return;
            }

            for (var i = 0; i < _particleSystems.Length; ++i)
            {
                var particleRenderer = _particleSystems[i].GetComponent<Renderer>();
                // Each system's material is captured only once; a system without a renderer or
                // material is tried again on later frames.
                if (particleRenderer == null || particleRenderer.material == null || _particleMaterials.ContainsKey(_particleSystems[i]))
                {
                    continue;
                }

                // This has to be done to not link to the shared material and make this specific behaviour
                _particleMaterials.Add(_particleSystems[i], particleRenderer.material);
            }

            var panel = _panel;
            var clipCount = 0;
            // Walks outward from the widget's own panel; clipCount rises only for panels that
            // clip, so the first clipping panel gets index 0 whether it is the own panel or an
            // ancestor.
            while (panel != null)
            {
                if (panel.hasClipping == true)
                {
                    var angle = 0f;
                    var clipRange = panel.drawCallClipRange;

                    // Ancestor clip ranges are shifted into the own panel's frame: if the own
                    // panel sits 50 units to the right in the ancestor's local space, clipRange.x
                    // drops by 50.
                    if (panel != _panel)
                    {
                        // Panel-relative offset
                        var offset = panel.cachedTransform.InverseTransformPoint(_panel.cachedTransform.position);
                        clipRange.x -= offset.x;
                        clipRange.y -= offset.y;

                        // Calculate relative rotation
                        var deltaAngles = _panel.cachedTransform.rotation.eulerAngles;
                        var parentAngles = panel.cachedTransform.rotation.eulerAngles;
                        var relative = parentAngles - deltaAngles;
                        relative.x = NGUIMath.WrapAngle(relative.x);
                        relative.y = NGUIMath.WrapAngle(relative.y);
                        relative.z = NGUIMath.WrapAngle(relative.z);

                        // Only Z rotation reaches the shader arguments; X or Y rotation only logs
                        // a warning.
                        if (Mathf.Abs(relative.x) > 0.001f || Mathf.Abs(relative.y) > 0.001f)
                        {
                            Debug.LogWarning("Panel can only be clipped properly if X and Y rotation is left at 0", _panel);
                        }

                        angle = relative.z;
                    }

                    SetClipping(clipCount++, clipRange, panel.clipSoftness, angle);
                }
                panel = panel.parentPanel;
            }
        }

        /// <summary>
        /// Turns a clip range (offset in x,y, extents in z,w) into shader vectors: cr
        /// (10,0,200,100) gives (-0.05,0,0.005,0.01). Softness 0 leaves the sharpness at a fixed
        /// 1000; otherwise the sharpness is extent over softness, so z 200 with softness 20 gives
        /// 10. The angle is negated and turned into radians for its sine and cosine.
        /// </summary>
        private void SetClipping(int index, Vector4 cr, Vector2 soft, float angle)
        {
            angle *= -Mathf.Deg2Rad;

            var sharpness = new Vector2(1000.0f, 1000.0f);
            if (soft.x > 0f)
            {
                sharpness.x = cr.z / soft.x;
            }
            if (soft.y > 0f)
            {
                sharpness.y = cr.w / soft.y;
            }

            if (index < _clipRange.Length)
            {
                foreach (var item in _particleMaterials)
                {
                    _particleMaterials[item.Key].SetVector(_clipRange[index], new Vector4(-cr.x / cr.z, -cr.y / cr.w, 1.0f / cr.z, 1.0f / cr.w));
                    _particleMaterials[item.Key].SetVector(_clipArgs[index], new Vector4(sharpness.x, sharpness.y, Mathf.Sin(angle), Mathf.Cos(angle)));

                    Renderer particleRenderer = item.Key.GetComponent<Renderer>();
                    if (particleRenderer != null)
                    {
                        particleRenderer.material = _particleMaterials[item.Key];
                    }
                }
            }
        }
        private void OnEnable() => Init();

        private void OnDisable() => Deinit();
    }
}
