/*
 * Keeps a floating label for one building in step with that building's state by setting its name
 * text and level widget. Awake subscribes to the local map's building state events, and OnDestroy
 * removes that subscription. OnEnable, matching state events and PostSoftReconnect all rebuild the
 * label through ResetLabels. Update calls UpdateHud at most once every 5 seconds. UpdateHud reads
 * the _building cached by ResetLabels, so a building counts as unbuilt until ResetLabels has found
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable;
using Client.Helpers;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Results;
using UnityEngine;
using Game.LocalMode.Behaviour.Buildings;

namespace UI.NScreens.NLocalMapScreen
{
    /// <summary>
    /// Floating label for one building, showing its name and level widget and refreshing on state
    /// changes and every 5 seconds.
    /// </summary>
    public class BuildingHudLabelSystemUI : Client.Monitors.GameEventsMonoBehaviourMonitor
    {
        /// <summary>
        /// Write-only from outside. PrepareBuildingVisual reads its camera viewport and returns
        /// before any setup while this, or its viewport, is null.
        /// </summary>
        public Game.LocalMode.LocalMapGameMode LocalMapGameMode { private get; set; }
        /// <summary>
        /// Its BuildingName is the id used for every building lookup, localisation key and state
        /// event match. Update, ResetLabels and OnBuildingStateChanged do nothing while it is null.
        /// </summary>
        public Game.LocalMode.Behaviour.Buildings.BuildingVisual BuildingVisual { private get; set; }

        /// <summary>
        /// When true, PrepareBuildingVisual attaches a UIFollowTarget and configures it so the
        /// label tracks the building on screen.
        /// </summary>
        public bool IsFolowing;

        public UIWidget Label;
        [Header("View Links")]
        [SerializeField]
        private BuildingLevelWidget _buildingLevelWidget;

        [SerializeField]
        private UILabel _buildingNameLabel;
        private UIFollowTarget _followTarget;
        /// <summary>
        /// Cached by ResetLabels. UpdateHud takes the built branch only when this is non-null with
        /// a level above 0, and treats anything else as unbuilt.
        /// </summary>
        private Building _building;

        private bool _initialized;
        /// <summary>
        /// Set only in Awake. OnEnable and ResetLabels both treat null as meaning Awake has not run
        /// yet.
        /// </summary>
        private GameObject _gameObject;

        /// <summary>
        /// NoState is the default value of _currentColorState, so the first SetHudColorState call
        /// with any other state always records it.
        /// </summary>
        private enum States
        {
            NoState,
            Normal,
            Locked,
            Available,
        }

        private States _currentColorState;

        /// <summary>
        /// Subscribes once; _initialized also makes OnDestroy unsubscribe only when this ran.
        /// </summary>
        protected void Awake()
        {
            if (!this._initialized)
            {
                ((Client.LogicContext.Warnings.ClientLocalMapWarnings)this.LogicContext.LocalMapWarnings).BuildingStateChanged += this.OnBuildingStateChanged;
            }
            this._initialized = true;
            this._gameObject = gameObject;
        }

        protected void OnDestroy()
        {
            if (_initialized && this.LogicContext != null)
            {
                ((Client.LogicContext.Warnings.ClientLocalMapWarnings)this.LogicContext.LocalMapWarnings).BuildingStateChanged -= this.OnBuildingStateChanged;
            }
        }

        protected void OnEnable()
        {
            // _gameObject is null until Awake, so an OnEnable before Awake does nothing.
            if (_gameObject == null) return;

            if (this.BuildingVisual != null)
            {
                this.PrepareBuildingVisual(this.BuildingVisual);
            }

            this.ResetLabels();
        }

        #region Hud Update

        /// <summary>
        /// Starts at 0, so the first UpdateHud runs once Time.time reaches 5: at 3 s nothing
        /// happens, at 5.0 s it runs and the next run is due at 10.0 s.
        /// </summary>
        private float _lastDispatch;

        protected void Update()
        {
            if (this.BuildingVisual != null)
            {
                // Throttles UpdateHud to once every 5 seconds of game time.
                if (Time.time - _lastDispatch >= 5f)
                {
                    _lastDispatch = Time.time;

                    this.UpdateHud();
                }
            }
        }
        #endregion

        /// <summary>
        /// Highest level key in the building's level table, or 0 when the table is missing or
        /// empty.
        /// </summary>
        private int GetBuildingMaxLevel(string buildingId)
        {
            Dictionary<int, BuildingParams> dicBuildingParams = GameParams.Instance.GetBuildingLevelsInfo(buildingId);

            // For a table with level keys 1 to 10 this returns 10.
            return dicBuildingParams == null || dicBuildingParams.Count <= 0 ? 0 : dicBuildingParams.Max(q => q.Key);
        }

        private void PrepareBuildingVisual(Game.LocalMode.Behaviour.Buildings.BuildingVisual buildingVisual)
        {
            var client = GameClient.Instance;

            if (buildingVisual == null) return;

            this.BuildingVisual = buildingVisual;

            // Without a planet provider or camera viewport nothing can be set up, so the label
            // stays as it was.
            if (client?.PlanetProvider == null || this.LocalMapGameMode?.LocalMapCameraViewport == null)
            {
                return;
            }

            var buildingId = buildingVisual.BuildingName;
            var userPlanet = client.PlanetProvider.UserPlanet;
            var building = userPlanet?.GetBuilding(buildingId);

            if (building == null || this._buildingLevelWidget == null || this._buildingNameLabel == null)
            {
                return;
            }

            // Passes the current level, the highest configured level, false, whether construction
            // can start on the user planet, and whether versioning makes this building id
            // available.
            this._buildingLevelWidget.Setup(
                building?.Level ?? 0,
                GetBuildingMaxLevel(buildingId),
                false,
                BuildingUIHelper.CanStartConstruction(buildingId, userPlanet, true),
                MainApplication.Instance.MainVersioning.CheckIfAvailable(buildingId));

            // The localisation key is built from the building name, so a building named Mine looks
            // up Building_Name_Mine.
            this._buildingNameLabel.text =
                NLocaleSystem.GetString(string.Format("Building_Name_{0}", BuildingVisual.BuildingName));

            // Only following labels get a UIFollowTarget that tracks the building's label
            // transform in the game camera.
            if (!IsFolowing) return;

            if (this._followTarget == null)
            {
                // The component is added only once; later calls reuse the same UIFollowTarget and
                // just reassign its settings.
                this._followTarget = gameObject.AddComponent<UIFollowTarget>();
            }
            if (this._followTarget == null)
            {
                return;
            }

            // The label follows the building's ProgressIndicator, which is projected from the
            // local map's target camera into the UI camera.
            this._followTarget.Target = BuildingVisual.ProgressIndicator.transform;
            this._followTarget.GameCamera = this.LocalMapGameMode.LocalMapCameraViewport.TargetCamera.GetComponent<Camera>();
            this._followTarget.UICamera = UICamera.mainCamera;
            this._followTarget.FadeActive = true;
            // The label fades out between these two fade distances.
            this._followTarget.FadeStartDistance = .687f;
            this._followTarget.FadeFinalDistance = .772f;
        }

        private void OnBuildingStateChanged(Construction construction)
        {
            if (construction == null)
            {
                // A null construction is logged as a warning and ignored rather than compared by
                // id.
                uLogger.Log("Null building reference passed for OnBuildingStateChanged event", uLogLevel.Warning);
                return;
            }
            if (this.BuildingVisual == null)
            {
                uLogger.Log("Null BuildingVisual reference found on OnBuildingStateChanged event", uLogLevel.Warning);
                return;
            }

            // The event fires for every construction, so only this label's building triggers a
            // reset.
            if (construction.Id != BuildingVisual.BuildingName) return;

            this.ResetLabels();
        }

        /// <summary>
        /// Rebuilds the labels the same way OnEnable does, but without rerunning
        /// PrepareBuildingVisual, so the follow target stays as it was.
        /// </summary>
        protected void PostSoftReconnect()
        {
            ResetLabels();
        }

        private void ResetLabels()
        {
            if (this.BuildingVisual == null || this._gameObject == null) return;

            var buildingId = this.BuildingVisual.BuildingName;

            // Refreshing the cache here lets the next UpdateHud see the current level and choose
            // between the built and unbuilt branches.
            this._building = this.UserPlanet.GetBuilding(buildingId);

            // Works like the Setup in PrepareBuildingVisual, but falls back to level 0 when the
            // planet has no such building.
            this._buildingLevelWidget.Setup(
                this._building == null ? 0 : this._building.Level,
                GetBuildingMaxLevel(buildingId),
                false,
                BuildingUIHelper.CanStartConstruction(buildingId, this.UserPlanet, true),
                MainApplication.Instance.MainVersioning.CheckIfAvailable(buildingId));

            this._buildingNameLabel.text =
                NLocaleSystem.GetString(string.Format("Building_Name_{0}", this.BuildingVisual.BuildingName));
        }

        public void UpdateHud()
        {
            var userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;

            // Built buildings show Available when a building process can start; unbuilt ones show
            // Locked when it cannot.
            if (this._building != null && this._building.Level > 0)
            {
                // The Success flag of this result decides the colour state: a process that can
                // start gives Available, otherwise Normal.
                var canStart = userPlanet.CanStartBuildingProcess(this.BuildingVisual.BuildingName);

                var success = canStart.Success;
                this.SetHudColorState(success
                    ? States.Available
                    : States.Normal);

                // While under construction, the widget loses its ready-to-upgrade highlight and is
                // shown as unlocked.
                if (this.BuildingVisual.State == BaseItemType.Construction)
                {
                    this._buildingLevelWidget.Setup(this._building.Level,
                    this.GetBuildingMaxLevel(this._building.Id),
                    false,
                    false,
                    true);
                }
            }
            else
            {
                var id = this.BuildingVisual.BuildingName;

                // Unbuilt buildings are checked against their level 1 config.
                var buildingConfig = GameParams.Instance.GetBuilding(id, 1);

                var isReadyToFunctionality =
                    MainApplication.Instance.MainVersioning.CheckIfAvailable(buildingConfig);

                // The Failure flag is negated for the widget's can-build argument and picks Locked
                // when it is set.
                var cantBeBuild = userPlanet.CanStartBuildingProcess(id).Failure;

                // Level 0 is passed because this branch covers buildings that are missing or not
                // yet built.
                this._buildingLevelWidget.Setup(0, this.GetBuildingMaxLevel(id), false, !cantBeBuild, isReadyToFunctionality);

                this.SetHudColorState(cantBeBuild ? States.Locked : States.Available);
            }
        }

        private void SetHudColorState(States hudColorState)
        {
            // Only records the state; repeated equal states return early.
            if (this._currentColorState == hudColorState)
            {
                return;
            }
            this._currentColorState = hudColorState;
        }

        public void ShowLabel()
        {
            // Reactivating the label runs OnEnable, so showing it also refreshes its building
            // data.
            gameObject.SetActive(true);
        }

        public void HideLabel()
        {
            // While the label is inactive, Update stops running, so no UpdateHud happens until
            // ShowLabel is called.
            gameObject.SetActive(false);
        }
    }
}
