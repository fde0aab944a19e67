/*
 * Shows one planet on the galaxy map and keeps its shield and destroyed effect in step with the
 * planet's state. Init sets up the look: a shared material keyed by the integer sun position, a
 * size and UV offset from the planet's visual type, and a batch group when batching is set up.
 * ValidateShield and ValidateFxDestroyed then run again from Init, from the planet update event
 * and from Update's periodic refresh, re-fetching the planet from the user galaxy by id. The
 * destroyed effect lives inside a time window after the last defeat. A fresh defeat schedules an
 * animated play-in, an older one shows the static destroyed state, and Update hides the effect
 * once the window ends.
 */
using Core;
using DG.Tweening;
using Game.Common.Visual;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Billboard;
using Game.GlobalMode.Visual.MaterialsController;
using Game.GlobalMode.Visual.Miscellaneous;
using System;
using UnityEngine;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Game.GlobalMode.Visual.EntityVisuals
{
    public class PlanetVisuals : EntityVisuals
    {
        public Transform PlanetMesh;
        public Renderer PlanetRenderer;
        public MeshFilter PlanetMeshFilter;
        public PlanetLightBillboard PlanetLightBillBoard;
        public Material MainMaterial;

        [SerializeField] protected PlanetDestructionEffectVisuals FxDestroyedController;
        [SerializeField] protected GameObject FxDestroyed;
        [SerializeField] protected GameObject Shield;
        [SerializeField] protected Rotatator Rotatator;

        /// <summary>
        /// Static. The first planet to store its mesh UVs here provides the base for every
        /// instance, so repeated SetUV calls never add offsets on top of earlier ones.
        /// </summary>
        private static Vector2[] _sourceUv;

        private Mesh _mesh;
        private Vector2[] _uv;

        private bool _fxDestroyedActive;
        /// <summary>
        /// Last defeat time plus the configured window. Update hides the effect once SharedTime
        /// passes this value.
        /// </summary>
        private DateTime _fxDestroyedFinishTime;



        protected Batch.BatchDescription BatchDescription;


        private GalaxyPlanet _currentPlanet;

        /// <summary>
        /// Seconds left before the delayed play-in starts, or null when none is pending.
        /// ActivateFxDestruction sets it to AutoRefreshS, so the animation starts 1.5 s after a
        /// fresh defeat is noticed.
        /// </summary>
        private float? _fxPending;
        /// <summary>
        /// Defeat timestamp whose play-in has already been scheduled. ValidateFxDestroyed compares
        /// against it so periodic refreshes don't restart the same play-in, and
        /// DeactivateFxDestroyed clears it.
        /// </summary>
        private DateTime? _fxPlayInDefeatTime;
        private const float AutoRefreshS = 1.5f;
        private float _lastAutoRefresh;

        protected override void Awake()
        {
            // MeshFilter.mesh gives this object its own mesh copy, so later UV writes change only
            // this planet. _uv is the array that SetUV refills.
            _mesh = PlanetMeshFilter.mesh;
            _uv = _mesh.uv;
            // OnDestroy removes this subscription.
            Core.MainApplication.Instance.UpdatePlanetEvent.Subscribe(UpdateVisualFromEvent);
            base.Awake();
        }

        public void Init(ModeController controller, SA.Shared.Logic.Transferable.MapLogic.PlanetInfoStatic infoStatic,
            SA.Shared.Logic.Transferable.MapLogic.SolarInfo solarInfo, GalaxyPlanet planet)
        {
            _currentPlanet = planet;
            Init(controller.ViewportController, controller.SharedPlanetsMaterialsController);

            // StoreSourceUv stores nothing outside play mode, which leaves the field null so the
            // next Init tries again.
            if (_sourceUv == null) StoreSourceUv();

            var position = solarInfo.Position.ToVec2();

            var tiledPosition = Helpers.TiledWorldConverter.ConvertToWorldFrom(position);

            if (PlanetLightBillBoard != null)
            {
                PlanetLightBillBoard.Sun = tiledPosition;
                PlanetLightBillBoard.Init(controller.Model.MapCamera.transform);
            }

            SharedMaterialsController materialsController = controller.SharedPlanetsMaterialsController;
            // Planets whose sun positions truncate to the same integers share one material. The
            // first such planet clones MainMaterial, sets the sun position on the clone and
            // registers it. For example, a sun at (12.7, -3.2) uses the key (12, -3, 0).
            Material mainSharedMaterial = materialsController.GetMaterial((int)tiledPosition.x, (int)tiledPosition.y, 0);


            if (mainSharedMaterial == null)
            {
                MainMaterial = new Material(MainMaterial);
                MainMaterial.SetVector("_WorldSpaceSunPos",
                     new Vector4(tiledPosition.x, tiledPosition.y, 0f, 0f));
                mainSharedMaterial =
                    materialsController.AddMaterial(MainMaterial, (int)tiledPosition.x, (int)tiledPosition.y, 0);

            }

            PlanetRenderer.sharedMaterial = mainSharedMaterial;

            var offset = controller.Model.MapVisualSettings.GetPlanetVisualOptions(infoStatic.VisualType);
            SetScale(infoStatic.PlanetId, offset.SizeRange);
            SetUV(offset.Offsets);

            if (Rotatator != null) Rotatator.Speed = EntityInfoStaticResolver.GenerateRotationSpeed(infoStatic.PlanetId);

            Activate();

            ValidateShield(planet);

            ValidateFxDestroyed(planet);

            if (BatchDescription == null) return;
            // The group id joins the decimal digits of x and |y| (see Combine). Taking the
            // absolute value keeps b non-negative.
            BatchDescription.BatchObjects[0].GroupID = Combine((int)tiledPosition.x, Mathf.Abs((int)tiledPosition.y));
            BatchDescription.Init(controller.Objects.BatchController);
            BatchDescription.AddToBatch();
        }

        /// <summary>
        /// Appends b's decimal digits after a: factor grows to the first power of ten greater than
        /// b. Combine(12, 345) gives factor 1000 and returns 12345. With b = 0 the loop does not
        /// run, so the result is a.
        /// </summary>
        int Combine(int a, int b)
        {
            int factor = 1;
            while (factor <= b)
            {
                factor *= 10;
            }
            return a * factor + b;
        }

        public void ValidateShield(GalaxyPlanet planet)
        {
            // A null planet, or one that is not colonized, hides the shield.
            bool hasShield = planet != null && planet.IsColonized && planet.IsShieldEnabled();
            if (Shield != null)
            {
                Shield.SetActive(hasShield);
            }
        }

        public void ValidateFxDestroyed(GalaxyPlanet planet)
        {

            bool hasShield = planet != null && planet.IsShieldEnabled();

            int maximumDurationFxPlanetDestroyedSeconds = GameParameters.GameParams.Instance.PlanetFxDestroyedMaximumS;

            // The effect is shown only for a colonized planet with no shield and a positive
            // window; anything else hides it. With a 60 s window: a defeat 3 s ago schedules the
            // play-in, 20 s ago shows the static state, and 70 s ago hides the effect.
            if (!hasShield && planet != null && planet.IsColonized && maximumDurationFxPlanetDestroyedSeconds > 0)
            {
                DateTime now = SharedTime.Instance.Now;
                double secondsSinceLastDefeat = (now - planet.LastDefeatTimeStamp).TotalSeconds;
                _fxDestroyedActive = secondsSinceLastDefeat < maximumDurationFxPlanetDestroyedSeconds;

                if (_fxDestroyedActive)
                {
                    // A defeat within the last 5 seconds gets the animated play-in once. Older defeats
                    // inside the window without a play-in get the static destroyed state.
                    bool defeat = (SharedTime.Instance.Now - planet.LastDefeatTimeStamp).TotalSeconds <= 5f;

                    _fxDestroyedFinishTime = planet.LastDefeatTimeStamp +
                        TimeSpan.FromSeconds(maximumDurationFxPlanetDestroyedSeconds);

                    // A null _fxPlayInDefeatTime never equals a timestamp, so the first check
                    // after a new defeat falls through to the branches below.
                    if (_fxPlayInDefeatTime == planet.LastDefeatTimeStamp)
                    {
                        // The play-in for this defeat is already scheduled or running.
                    }
                    else if (defeat)
                    {
                        _fxPlayInDefeatTime = planet.LastDefeatTimeStamp;
                        ActivateFxDestruction();
                    }
                    else
                    {
                        ActivateFxDestroyed();
                    }
                }
                else
                {
                    DeactivateFxDestroyed();
                }
            }
            else
            {
                DeactivateFxDestroyed();
                _fxDestroyedActive = false;
            }
        }

        private void ActivateFxDestruction()
        {
            // Only schedules the play-in. Update shows FxDestroyed and calls PlayDestruction once
            // this countdown reaches zero.
            _fxPending = AutoRefreshS;
        }

        private void ActivateFxDestroyed()
        {
            FxDestroyed.SetActive(true);
            FxDestroyedController.SetPlanetAsDestroyed();
        }

        private void DeactivateFxDestroyed()
        {
            FxDestroyed.SetActive(false);
            FxDestroyedController.RemoveDestructionIn();
            // Clearing this lets a later defeat schedule its own play-in.
            _fxPlayInDefeatTime = null;
        }

        private void UpdateVisualFromEvent()
        {
            // If the lookup returns nothing, or something other than a GalaxyPlanet,
            // _currentPlanet becomes null. From then on, both this handler and Update's refresh
            // stop validating for this object.
            if (_currentPlanet != null)
                _currentPlanet = GameClient.Instance.UserGalaxy.GetEntity(_currentPlanet.Id) as GalaxyPlanet;

            if (_currentPlanet != null)
            {
                ValidateShield(_currentPlanet);
                ValidateFxDestroyed(_currentPlanet);
            }
        }

        private void Update()
        {
            if (_fxPending.HasValue)
            {
                // Counts down by frame time. When it reaches zero, the effect object is shown and
                // the destruction animation is played.
                _fxPending -= Time.deltaTime;

                if (_fxPending is { } && _fxPending <= 0f)
                {
                    _fxPending = null;
                    FxDestroyed.SetActive(true);
                    FxDestroyedController.PlayDestruction();
                }
            }

            // The planet is refreshed at most once every AutoRefreshS seconds of game time.
            // Because _lastAutoRefresh starts at 0, the first refresh comes once Time.time passes
            // 1.5. After a successful refresh the frame returns early, since ValidateFxDestroyed
            // has just handled expiry itself.
            if (_currentPlanet != null && Time.time - _lastAutoRefresh > AutoRefreshS)
            {
                _lastAutoRefresh = Time.time;
                _currentPlanet = GameClient.Instance.UserGalaxy.GetEntity(_currentPlanet.Id) as GalaxyPlanet;

                if (_currentPlanet != null)
                {
                    ValidateShield(_currentPlanet);
                    ValidateFxDestroyed(_currentPlanet);
                    return;
                }
            }

            if (!_fxDestroyedActive) return;

            // On frames with no refresh, the effect is hidden on the first frame after the window
            // ends.
            if (SharedTime.Instance.Now > _fxDestroyedFinishTime)
            {
                DeactivateFxDestroyed();
                _fxDestroyedActive = false;
            }
        }

        protected override void OnPoolBehaviourUsed(bool isUsed)
        {
            base.OnPoolBehaviourUsed(isUsed);
        }

        private void SetScale(PlanetId id, MapVisualSettings.SizeRange sizeRange)
        {
            float scale = EntityInfoStaticResolver.GenerateSizeInRange(id, sizeRange.Min, sizeRange.Max);
            // One generated value becomes a uniform scale on all three axes.
            transform.localScale = new Vector3(scale, scale, scale);
        }

        private void StoreSourceUv()
        {
            if (!Application.isPlaying) return;
            if (_mesh != null) _sourceUv = _mesh.uv;
        }

        private void SetUV(float u, float v)
        {
            // Each UV is the stored source plus the offset: source (0.25, 0.5) with offset (0.5,
            // 0) gives (0.75, 0.5). Outside play mode with a mesh present, nothing happens.
            // _sourceUv needs at least _uv.Length entries.
            if (Application.isPlaying && _mesh != null)
            {
                for (int i = 0; i < _uv.Length; i++)
                    _uv[i] = new Vector2(u + _sourceUv[i].x, v + _sourceUv[i].y);
                _mesh.uv = _uv;
            }
            else if (_mesh == null) uLogger.Log("No mesh found.", uLogLevel.Warning);
        }

        private void SetUV(Vector2 uv)
        {
            SetUV(uv.x, uv.y);
        }

        protected override void OnDestroy()
        {
            // Unsubscribing is skipped when no MainApplication instance exists.
            if (Core.MainApplication.Instance != null)
            {
                Core.MainApplication.Instance.UpdatePlanetEvent.Del(UpdateVisualFromEvent);
            }
            base.OnDestroy();
        }

    }
}
