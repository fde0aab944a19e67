/*
 * Binds a timelines view to one building on the local map. SetBuildingVisual stores the building
 * and the pool, looks up the building's specialization and attaches a follow component that keeps
 * the UI over the building's progress indicator. Unity lifecycle callbacks then drive the view:
 * Awake initializes it, OnEnable activates it with refreshed parameters, OnDisable deactivates it
 * and OnDestroy deinitializes it. SetBuildingVisual must run before the object is enabled, because
 * OnEnable reads BuildingId from the stored visual.
 */
using Core;
using Game.LocalMode;
using Game.LocalMode.Behaviour.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

namespace UI.NScreens.NLocalMapScreen
{
    public class LocalModeTimelineViewAdapter : MonoBehaviour
    {
        [SerializeField] private LocalModeTimelinesView _view;
        
        private BuildingVisual _buildingVisual;
        private UIFollowTarget _followTarget;
        private BuildingParams.SpecializationType _specialization;
        private LocalModeTimelineViewsPool _pool;

        /// <summary>
        /// A single params object is reused and overwritten on each enable.
        /// </summary>
        private LocalModeTimelinesViewParams _viewParams = new LocalModeTimelinesViewParams();

        private string BuildingId => _buildingVisual.BuildingName;

        public void SetBuildingVisual(
            BuildingVisual buildingVisual,
            LocalModeTimelineViewsPool pool)
        {
            _pool = pool;
            _buildingVisual = buildingVisual;
            
            // Level 1 params are read only for the specialization; if no params are found, the
            // specialization falls back to Unknown.
            var buildingParams = GameParams.Instance.GetBuilding(
                BuildingId, 
                1);

            _specialization = buildingParams?.Specialization ?? BuildingParams.SpecializationType.Unknown;
            
            // Created once and reused when the adapter is rebound to another building.
            if (_followTarget == null)
            {
                _followTarget = gameObject.AddComponent<UIFollowTarget>();
            }
            
            _followTarget.Target = _buildingVisual.ProgressIndicator.transform;
            
            LocalMapGameMode lm = MainApplication.Instance.GetGameMode<LocalMapGameMode>();
            // The follow component projects through the local map's camera onto the UI camera.
            _followTarget.GameCamera = lm.LocalMapCameraViewport.TargetCamera.GetComponent<Camera>();
            _followTarget.UICamera = UICamera.mainCamera;

            _followTarget.FadeActive = true;
            
            _followTarget.FadeStartDistance = 0.88f;
            _followTarget.FadeFinalDistance = 1f;
        }

        private void Awake()
        {
            _view.Initialize();
        }

        private void OnEnable()
        {
            _viewParams.BuildingId = BuildingId;
            _viewParams.Specialization = _specialization;
            _viewParams.Pool = _pool;
            
            _view.Activate(
                _viewParams,
                instantly:true);
        }

        private void OnDisable()
        {
            _view.Deactivate(instantly:true);
        }

        private void OnDestroy()
        {
            _view.Deinitialize();
        }
    }
}
