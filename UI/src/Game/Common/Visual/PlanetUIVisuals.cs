/*
 * Draws one planet on the galaxy map. Init makes per-object copies of the mesh and material once,
 * and must run before Setup, which relies on both. Setup then applies the sun offset, size, atlas
 * UV offset, spin, shield and destroyed effect from the planet data. Update expires the destroyed
 * effect and pushes the sun position to the shader whenever the planet moves. Visibility goes
 * through IsShown, which tweens the scale animator; OnDisable snaps it back to hidden.
 */
using Core.Versioning;
using Game.GlobalMode;
using Game.GlobalMode.Helpers;
using static Game.GlobalMode.MapVisualSettings;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Transferable.MapLogic;
using System;
using UnityEngine;
using Core;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Game.Common.Visual
{
    public class PlanetUIVisuals : MonoBehaviour
    {
        /// <summary>
        /// Offset from this planet to its sun in UI units, added to the planet's position to get
        /// the shader's sun position; Setup replaces it.
        /// </summary>
        [SerializeField]
        private Vector3 _sunDelta = new Vector2(-2, 2);

        [SerializeField]
		private float _showTime = 0.45f;
        [SerializeField]
		private DG.Tweening.Ease _showEase = DG.Tweening.Ease.OutQuad;
        [SerializeField]
		private float _hideTime = 0.25f;
        [SerializeField]
		private DG.Tweening.Ease _hideEase = DG.Tweening.Ease.InQuad;

        public Material MainMaterial;

        [SerializeField]
        private Rotation _rotatator;
        [SerializeField]
        private MeshFilter _planetMeshFilter;
        [SerializeField]
        private Renderer _planetRenderer;
        [SerializeField]
        private BasicAnimator _planetScaleAnimator;

        [SerializeField]
        protected GameObject Shield;

        [SerializeField]
        protected GameObject FxDestroyed;

        /// <summary>
        /// Static, so the first planet's original UVs serve as the base for every planet's offset.
        /// </summary>
        private static Vector2[] _sourceUv;
        private Mesh _mesh;
        private Vector2[] _uv;

        /// <summary>
        /// Scales both the sun offset and the planet size into UI space; a map delta of (1, 2)
        /// becomes (5, 10).
        /// </summary>
        private const float SizeUiCoeff = 5;
        /// <summary>
        /// The sun offset gets no depth, so the sun sits at the planet's own z.
        /// </summary>
        private const float SunDeltaZ = 0;

        /// <summary>
        /// Set by ValidateFxDestroyed and read by Update, so the expiry time is only compared while
        /// an effect is running.
        /// </summary>
        private bool _fxDestroyedActive;
        private DateTime _fxDestroyedFinishTime;

        /// <summary>
        /// Set by ToggleVisibility just before IsShown is assigned and cleared by its setter, so it
        /// affects a single transition.
        /// </summary>
        private bool _changeStateInstantly;

        /// <summary>
        /// Position at the last sun push; Update compares against it to skip redundant shader
        /// updates.
        /// </summary>
        private Vector3 _lastPosition;

        private bool _isInited;

        private bool _isShown;
        /// <summary>
        /// Repeating the current state is ignored unless an instant change is requested, so an
        /// instant call can snap a running tween with a zero duration. Hiding passes float.MinValue
        /// as an extra argument, which showing does not.
        /// </summary>
        private bool IsShown
        {
            get { return _isShown; }
            set
            {
                if (_isShown == value && !_changeStateInstantly)
                    return;

                _isShown = value;
                if (_isShown)
				{
					_planetScaleAnimator.AnimateSize(1, _changeStateInstantly ? 0 : _showTime, _showEase);
                }
                else
                {
					_planetScaleAnimator.AnimateSize(0, _changeStateInstantly ? 0 : _hideTime, _hideEase, float.MinValue);
                }

                _changeStateInstantly = false;
            }
        }

        public void Init()
        {
            if (_isInited) return;

            // Accessing mesh gives this renderer its own mesh copy, so UV edits stay local.
            _mesh = _planetMeshFilter.mesh;
            _uv = _mesh.uv;

            // Copied so the per-planet sun vector does not alter the shared asset.
            if (MainMaterial != null)
                MainMaterial = new Material(MainMaterial);

            _planetRenderer.sharedMaterial = MainMaterial;

            _isInited = true;
        }

        public void Setup(GlobalMapModeModel modeModel, PlanetInfoStatic infoStatic, GalaxyPlanet planet)
        {
            // Base UVs are captured once, before any offset is applied; later calls reuse them.
            if (_sourceUv == null)
                StoreSourceUv();

            SolarInfo solarInfo = GameClient.Instance.Map.GetSolarInfoHard(infoStatic.PlanetId);
            // With no solar info the offset is zero, so the sun sits at the planet itself.
            if (solarInfo != null)
            {
                // Example: sun at (3, 1) and planet at (2, 3) give (1, -2), scaled to (5, -10)
                // with z set to 0.
                _sunDelta = GlobalMapModeHelper.GetWorldPosition(solarInfo.SolarId) - GlobalMapModeHelper.GetWorldPosition(infoStatic.PlanetId);
                _sunDelta *= SizeUiCoeff;
                _sunDelta.z = SunDeltaZ;
            }
            else
                _sunDelta = Vector3.zero;

            UpdateSunPosition();

            PlanetVisualOptions opts = modeModel.MapVisualSettings.GetPlanetVisualOptions(infoStatic.VisualType);

            // Size and spin speed are generated from the planet id, so the same planet gets the
            // same values on every Setup.
            SetScale(infoStatic.PlanetId, opts.SizeRange);
            SetUV(opts.Offsets);
            if (_rotatator != null)
                _rotatator.speed = EntityInfoStaticResolver.GenerateRotationSpeed(infoStatic.PlanetId);

            ValidateShield(planet);
            ValidateFxDestroyed(planet);
        }

        public void ValidateShield(GalaxyPlanet planet)
        {
            // planet is dereferenced without a null check, so callers must pass a non-null planet
            // here.
            Shield.SetActive(planet.IsShieldEnabled());
        }

        public void ValidateFxDestroyed(GalaxyPlanet planet)
        {
            var appl = MainApplication.Instance;
            MainVersioning mainVersioning = appl.MainVersioning;
            // When DefeatFx is unavailable, the effect object and its flag keep their current
            // state.
            if (!mainVersioning.CheckIfAvailable(MainVersioning.Functionality.DefeatFx))
                return;

            // A planet with an active shield counts as defeated and gets no destroyed effect.
            bool defeated = (planet != null && planet.IsShieldEnabled());

            int fxDestroyedTime = GameParameters.GameParams.Instance.PlanetFxDestroyedMaximumS;
            // The effect shows only within PlanetFxDestroyedMaximumS seconds of the last defeat;
            // zero or less disables it.
            if (!defeated && planet != null && fxDestroyedTime > 0)
            {
                DateTime now = SharedTime.Instance.Now;
                // Example: a 60 s maximum and a defeat 45 s ago give 45 < 60, so the effect shows
                // and finishes 15 s from now.
                double periodSeconds = (now - planet.LastDefeatTimeStamp).TotalSeconds;
                _fxDestroyedActive = (periodSeconds < fxDestroyedTime);
                FxDestroyed.SetActive(_fxDestroyedActive);
                if (_fxDestroyedActive)
                {
                    // Update hides the effect once this time passes.
                    _fxDestroyedFinishTime = planet.LastDefeatTimeStamp + TimeSpan.FromSeconds(fxDestroyedTime);
                }
            }
            else
            {
                FxDestroyed.SetActive(false);
                _fxDestroyedActive = false;
            }
        }

        public void ToggleVisibility(bool shouldBeShown, bool instantly)
        {
            _changeStateInstantly = instantly;
            IsShown = shouldBeShown;
        }

        /// <summary>
        /// Bypasses IsShown so no tween runs, and the next show always animates.
        /// </summary>
        public void HideInstantly()
        {
            _isShown = false;
            _planetScaleAnimator.SetSize(0);
        }

        private void SetScale(PlanetId id, SizeRange sizeRange)
        {
            float size = EntityInfoStaticResolver.GenerateSizeInRange(id, sizeRange.Min, sizeRange.Max);
            // A generated size of 0.4 becomes a uniform local scale of 2.
            size *= SizeUiCoeff;
            transform.localScale = new Vector3(size, size, size);
        }

        private void StoreSourceUv()
        {
            // Outside play mode nothing is captured, and SetUV also requires play mode, so editor
            // previews keep their UVs.
            if (!Application.isPlaying)
                return;

            if (_mesh != null)
            {
                _sourceUv = _mesh.uv;
            }
        }

        private void SetUV(float u, float v)
        {
            if (Application.isPlaying && _mesh != null)
            {
                // _sourceUv is shared and comes from the first planet's mesh, so every planet mesh
                // needs the same vertex count and order.
                for (int i = 0; i < _uv.Length; i++)
                {
                    // Adds the atlas offset to the original UVs rather than to already-shifted
                    // ones, so repeated Setup calls do not drift.
                    _uv[i] = new Vector2(u + _sourceUv[i].x, v + _sourceUv[i].y);
                }

                // Mesh.uv returns a copy, so the edited array must be assigned back for the change
                // to take effect.
                _mesh.uv = _uv;
            }
            else if (_mesh == null)
                uLogger.Log("No mesh found.", uLogLevel.Warning);
        }

        private void SetUV(Vector2 uv)
        {
            SetUV(uv.x, uv.y);
        }

        protected void Update()
        {
            // Expiry is checked every frame, independent of movement.
            if (_fxDestroyedActive && (SharedTime.Instance.Now > _fxDestroyedFinishTime))
            {
                if (FxDestroyed != null)
                {
                    FxDestroyed.SetActive(false);
                }
                _fxDestroyedActive = false;
            }

            // The float.Epsilon threshold means any real movement triggers a push.
            if ((transform.position - _lastPosition).sqrMagnitude < float.Epsilon)
                return;

            UpdateSunPosition();
        }

        private void UpdateSunPosition()
        {
            Vector3 sunPosition = _sunDelta + transform.position;
            MainMaterial.SetVector("_WorldSpaceSunPos", new Vector4(sunPosition.x, sunPosition.y, sunPosition.z, 0f));

            _lastPosition = transform.position;
        }

        protected void OnDisable()
        {
            // Returns to the hidden state at size 0, so re-enabling starts from hidden.
            HideInstantly();
        }
    }
}
