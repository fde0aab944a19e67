using System.Collections;
using Client.Monitors;
using Core;
using Core.Resources.Dynamic;
using Game.LocalMode.Visual.Labels;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

namespace Game.LocalMode.Behaviour.Buildings
{
    /// <summary>
    /// One building site of the base. While active it shows the model for the building's state on
    /// the user's planet (placeholder, construction site or building) and follows construction
    /// starts and completions. The site is named by its visual type, which is also the building id.
    /// </summary>
    public class BuildingVisual : MonoBehaviour
    {
        private const string ResourcesRoot = "DynamicContent/LocalMap/BuildingsObjects/";
        private const float LevelUpEffectLifetimeS = 5f;

        public BuildingVisualType BuildingEnum;
        public GameObject CameraPivot;
        public GameObject ProgressIndicator;
        public GameObject[] UICameraPoints = new GameObject[0];

        [SerializeField] private GameObject _hologram;
        [SerializeField] private int _persistentLayer = -1;

        private readonly GameEventsMonitor _monitor = new GameEventsMonitor();
        private GameObject _model;
        private BaseItemType? _modelState;
        private Coroutine _hologramHiding;

        public string BuildingName => BuildingEnum.ToString();

        public BaseItemType State { get; private set; }

        public bool IsHologramShowing { get; private set; }

        /// <summary>
        /// The label that shows this building's processes; the label sets itself here.
        /// </summary>
        public BuildingUILabel BuildingProcessIndicatorLabel { get; set; }

        /// <summary>
        /// Params of the building's current level, or of level 1 while it is not built.
        /// </summary>
        public BuildingParams Params
        {
            get
            {
                Building building = UserPlanet?.GetBuilding(BuildingName);
                return building != null ? building.Params : GameParams.Instance?.GetBuilding(BuildingName, 1);
            }
        }

        public BuildingParams.SpecializationType SpecializationType =>
            Params != null ? Params.Specialization : BuildingParams.SpecializationType.Unknown;

        private static UserPlanet UserPlanet => GameClient.Instance?.User?.Planets.Planet;

        public static string GetResourcePath(BuildingVisualType visualType, ObjectType objectType)
        {
            return ResourcesRoot + visualType + "/" + objectType;
        }

        public void Activate()
        {
            _monitor.Activate();
            _monitor.OnBuildingStarted += OnConstructionChanged;
            _monitor.OnBuildingCompleted += OnConstructionChanged;
            Refresh();
        }

        public void Deactivate()
        {
            _monitor.OnBuildingStarted -= OnConstructionChanged;
            _monitor.OnBuildingCompleted -= OnConstructionChanged;
            _monitor.Deactivate();
            HideHologram();
        }

        /// <summary>
        /// Shows the hologram of the finished building; with a positive time it hides again after
        /// that many seconds.
        /// </summary>
        public void ShowHologram(float showTimeS = 0f)
        {
            StopHologramHiding();
            if (_hologram != null)
            {
                _hologram.SetActive(true);
            }

            IsHologramShowing = true;
            if (showTimeS > 0f && isActiveAndEnabled)
            {
                _hologramHiding = StartCoroutine(HideHologramLater(showTimeS));
            }
        }

        public void HideHologram()
        {
            StopHologramHiding();
            if (_hologram != null)
            {
                _hologram.SetActive(false);
            }

            IsHologramShowing = false;
        }

        public void PlayLevelUpEffect()
        {
            GameObject effect = MainApplication.Instance.MainResources
                .GetAndCreate(transform, GetResourcePath(BuildingEnum, ObjectType.LevelUpFx)).Instance;
            if (effect != null)
            {
                Destroy(effect, LevelUpEffectLifetimeS);
            }
        }

        /// <summary>
        /// The layer this building keeps when it is moved to another layer, if it has one.
        /// </summary>
        public int? GetPersistentLayer()
        {
            return _persistentLayer < 0 ? null : _persistentLayer;
        }

        public Renderer GetActiveRenderer()
        {
            return _model != null ? _model.GetComponentInChildren<Renderer>() : null;
        }

        /// <summary>
        /// The mesh of the model shown now (the tutorial outlines it); null without a model.
        /// </summary>
        public MeshFilter GetMainMesh()
        {
            return _model != null ? _model.GetComponentInChildren<MeshFilter>() : null;
        }

        private void OnConstructionChanged(User user, UserPlanet planet, Construction construction)
        {
            if (construction != null && construction.Id == BuildingName)
            {
                Refresh();
            }
        }

        /// <summary>
        /// A running construction of a level-0 building is a construction site, of a built one an
        /// upgrade; otherwise level 0 is a placeholder.
        /// </summary>
        private void Refresh()
        {
            UserPlanet planet = UserPlanet;
            if (planet == null)
            {
                return;
            }

            Building building = planet.GetBuilding(BuildingName);
            int level = building != null ? building.Level : 0;
            Construction construction = planet.BuildingsModule.GetConstruction(BuildingName);
            bool constructing = construction != null && !construction.IsComplete;

            if (constructing)
            {
                State = level == 0 ? BaseItemType.Construction : BaseItemType.BuildingUpdating;
            }
            else
            {
                State = level == 0 ? BaseItemType.Placeholder : BaseItemType.Building;
            }

            UpdateModel();
        }

        private void UpdateModel()
        {
            ObjectType objectType = ModelFor(State);
            if (_model != null && _modelState.HasValue && ModelFor(_modelState.Value) == objectType)
            {
                _modelState = State;
                return;
            }

            if (_model != null)
            {
                Destroy(_model);
            }

            MainResources.CreatedResource created = MainApplication.Instance.MainResources
                .GetAndCreate(transform, GetResourcePath(BuildingEnum, objectType));
            _model = created.Instance;
            _modelState = State;
        }

        private static ObjectType ModelFor(BaseItemType state)
        {
            switch (state)
            {
                case BaseItemType.Placeholder:
                    return ObjectType.Placeholder;
                case BaseItemType.Construction:
                    return ObjectType.Construction;
                default:
                    return ObjectType.Building;
            }
        }

        private IEnumerator HideHologramLater(float delayS)
        {
            yield return new WaitForSeconds(delayS);
            _hologramHiding = null;
            HideHologram();
        }

        private void StopHologramHiding()
        {
            if (_hologramHiding != null)
            {
                StopCoroutine(_hologramHiding);
                _hologramHiding = null;
            }
        }
    }
}
