/*
 * Shows and hides one lazily created popup for map entities and fleet lines. A show call sets the
 * popup up at once when the user's galaxy already knows the entity, and otherwise sets
 * WantsToShow. Either way it then starts an update request that asks the galaxy loader for the
 * planet info and applies the answer when it arrives. Only the newest request counts, because each
 * show or hide stops the one before, so a late callback changes nothing. Init must run before the
 * popup is first used, because creating the popup reads _controller.
 */
using System;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Objects;
using Game.GlobalMode.Visual.Fleets;
using QUATELOR.Common;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NGlobalMapScreen.Widgets;
using UnityEngine;

namespace UI.NScreens.NGlobalMapScreen
{
    /// <summary>
    /// Controller is responsible for showing map entity popups.
    /// </summary>
    public sealed class PopupController : MonoBehaviour
    {
        /// <summary>
        /// Parent that the created popup panel is attached to.
        /// </summary>
        [SerializeField] private Transform _widgetPopupAnchor;
        
        private ModeController _controller;
        /// <summary>
        /// Built by CreateMapObjectPopup on first access to Value; the hide and query paths check
        /// NotNull before reading Value.
        /// </summary>
        private LazyInitObject<MapObjectPopupContextMenu> _popup;
        /// <summary>
        /// Request still waiting for planet info; the previous one is stopped whenever a new one
        /// replaces it.
        /// </summary>
        private UpdateRequest _currentRequest;
        /// <summary>
        /// Planet of the last ShowForEntity call, which lets TryHideEnitityMenu keep the popup open
        /// for that planet; HideEntityMenu clears it.
        /// </summary>
        private PlanetId? _cachedPlanetId;
        public Camera Camera { get; private set; }
		
        #region Init
	    
        private void Awake()
        {
	        // Only registers the factory here; the popup object is created later, on first use.
	        _popup = new LazyInitObject<MapObjectPopupContextMenu>(CreateMapObjectPopup);
        }
        
        private void OnDisable()
        {
            HideEntityMenu(true);
        }

        public void Init(ModeController controller)
        {
            _controller = controller;
            // Taken from the parent object, so it is null when the parent has no Camera component.
            Camera = transform.parent.GetComponent<Camera>();
        }
        
        public void Uninit()
        {
            HideEntityMenu();
        }

        #endregion
        
        #region CreatePopup

        /// <summary>
        /// Returns null when the model has no screen, so nothing is instantiated in that case.
        /// </summary>
        private MapObjectPopupContextMenu CreateMapObjectPopup()
        {
            var screen = _controller.Model.Screen;
            if (screen == null)
                return null;

            var client = Core.MainApplication.Instance;
            var resources = client.MainResources;
            
            //===Create popup===
            var mapObjectPopup = resources.GetAndCreate(@"QUATELORScreens/GlobalMap/EntityPopup/MapObjectPopupPanel").Instance;
            mapObjectPopup.transform.parent = _widgetPopupAnchor;
            mapObjectPopup.transform.localScale = Vector3.one;
            // The popup component sits on the panel's first child, not on the panel root.
            var popup = mapObjectPopup.transform.GetChild(0).GetComponent<MapObjectPopupContextMenu>();
            popup.Init(_controller);
            // The popup is hidden instantly right after Init, so a freshly created popup never
            // appears before a show call sets it up.
            popup.Hide(true);

            return popup;
        }

        public UIButton GetPopupAttackButton()
        {
            // Reading Value here creates the popup if it does not exist yet.
            return _popup.Value.GetAttackButton();
        }

        #endregion

        #region PopupLogic

        /// <summary>
        /// A line without a flight is ignored. The popup is tied to the flight's home planet, not
        /// to the line itself.
        /// </summary>
        public void ShowForFleetLine(FleetLine line, bool instantly)
        {
            if (line.Flight == null)
                return;

            PlanetId planetId = line.Flight.HomePlanetId;

            var entity = GameClient.Instance.UserGalaxy.GetEntity(planetId);
            // A known entity sets up the popup now and clears WantsToShow; an unknown one leaves
            // the popup as it is and sets WantsToShow, so the loaded answer is still allowed to
            // open it in Finished.
            _popup.Value.WantsToShow = entity == null;
            if (entity != null)
                _popup.Value.Setup(line, entity, instantly);

            // Stopping the old request makes its pending callback return early, so it cannot
            // overwrite the popup for the new target.
            if (_currentRequest != null)
                _currentRequest.Stop();
            _currentRequest = new FleetLineUpdateRequest(line, planetId, entity);
            _currentRequest.Init(_popup.Value, _controller.LabelsVisibilityController,
                _controller.Objects, _controller.VisualsController);
            _currentRequest.Start();
        }

        /// <summary>
        /// Follows the same flow as ShowForFleetLine, but it also remembers planetId for
        /// TryHideEnitityMenu.
        /// </summary>
        public void ShowForEntity(PlanetId planetId, bool instantly, bool updateData)
        {
            _cachedPlanetId = planetId;
            
            var entity = GameClient.Instance.UserGalaxy.GetEntity(planetId);
            
            if (entity != null) 
            {
                _popup.Value.WantsToShow = false;
                _popup.Value.Setup(entity, instantly);
            }
            else
            {
                _popup.Value.WantsToShow = true;
            }

            if (_currentRequest != null)
                _currentRequest.Stop();
            _currentRequest = new GalaxyEntityUpdateRequest(planetId, entity);
            _currentRequest.Init(_popup.Value, _controller.LabelsVisibilityController,
                _controller.Objects, _controller.VisualsController);
            _currentRequest.Start();
        }

        /// <summary>
        /// Returns true when the popup is still open afterwards or has just been hidden. Example:
        /// with A cached and the popup shown, a call with A returns true and leaves the popup open,
        /// while a call with B stops the request, hides the popup and returns true. If A is cached
        /// but the popup is already closed, the cache is cleared and the call returns false.
        /// </summary>
        public bool TryHideEnitityMenu(PlanetId planetId, bool instantly = true)
        {
            if (_cachedPlanetId.HasValue && _cachedPlanetId.Equals(planetId))
            {
                if (!IsPopupShown())
                    _cachedPlanetId = null;
                else
                    return true;
            }
            
            if (IsPopupShown())
            {
                if (_currentRequest != null)
                    _currentRequest.Stop();
                
                _popup.Value.Hide(instantly, false);
                return true;
            }
            
            return false;
        }

        public bool HideEntityMenu(bool instantly = true)
        {
            // While the tutorial has global map input disabled, nothing is stopped or hidden and
            // the call returns false.
            if(GameClient.Instance.TutorialSystem.WasGlobalMapInputDisabled)
                return false;
            if (_currentRequest != null)
                _currentRequest.Stop();
            // Clearing WantsToShow keeps a request that is still loading from opening the popup
            // again.
            if (_popup != null && _popup.NotNull)
                _popup.Value.WantsToShow = false;
            
            _cachedPlanetId = null;
            
            if (IsPopupShown())
            {
                if (_currentRequest != null)
                    _currentRequest.Stop();
                
                _popup.Value.Hide(instantly, false);
                return true;
            }

            return false;
        }
        
        public bool IsPopupShown()
        {
            // Returns false when the popup has not been created yet, without forcing it to be
            // created.
            return _popup != null && _popup.NotNull && _popup.Value.IsShown;
        }

        /// <summary>
        /// One asynchronous load of planet info for the popup. It must be constructed, then Init,
        /// then Start, because Finished uses the fields that Init sets. Stop sets a flag, and the
        /// loader callback then does nothing.
        /// </summary>
        abstract class UpdateRequest
        {
            private PlanetId _requestedPlanetId;
            private bool _stopped;
            private GalaxyEntity _existingEntity;
            protected MapObjectPopupContextMenu Popup;
            private LabelsVisibilityController _labels;
            private GlobalMapObjects _objects;
            private HabitableEntitiesController _visuals;

            protected UpdateRequest(PlanetId planetId, GalaxyEntity entity)
            {
                _requestedPlanetId = planetId;
                _existingEntity = entity;
            }

            public void Init(MapObjectPopupContextMenu popup, LabelsVisibilityController labels,
                GlobalMapObjects objects, HabitableEntitiesController visuals)
            {
                Popup = popup;
                _labels = labels;
                _objects = objects;
                _visuals = visuals;
            }
        
            public void Start()
            {
                // Finished runs whenever the loader answers; this call does not wait for it.
                GameClient.Instance.GalaxyLoader.GetPlanetInfoCommand(_requestedPlanetId, Finished);
            }

            void Finished(GalaxyEntity entity)
            {
                if (_stopped)
                    return;

                // WantsToShow is read and then cleared, so only the first answer after a show call
                // can open a hidden popup.
                var wantsToShow = Popup.WantsToShow;
                Popup.WantsToShow = false;

                // The answer is dropped when the popup is hidden and nobody asked to show it, when
                // it is shown without an entity, or when it now shows another planet. Example: the
                // popup opened for A and the user moved to B, so A's loaded entity has a different
                // Id and is ignored.
                if ((!Popup.IsShown && !wantsToShow) ||
                    (Popup.IsShown && (!Popup.HasEntity ||
                                      (entity != null && Popup.PlanetId != entity.Id))))
                    return;

                if (entity != null)
                {
                    // The map label is refreshed before the subclass updates the popup contents.
                    _labels.UpdateLabel(entity);
                    Update(entity);
                }
                else
                {
                    // Way to remove fake entities and their pictures
                    if (!(_existingEntity is FakeNpcStation))
                    {
                        // A null answer means the loader did not return the planet, so its map
                        // object is removed and the popup is closed without animation; a
                        // FakeNpcStation is left in place.
                        _objects.RemoveMapEntity(_visuals.GetMapEntity(_requestedPlanetId));
                        Popup.Hide(false, false);
                    }
                }
            }

            /// <summary>
            /// Hook for subclasses; the base version does nothing.
            /// </summary>
            protected virtual void Update(GalaxyEntity entity)
            {
            }

            public void Stop()
            {
                _stopped = true;
            }
        }

        class FleetLineUpdateRequest : UpdateRequest
        {
            private FleetLine _line;
            private bool _existed;

            public FleetLineUpdateRequest(FleetLine line, PlanetId planetId, GalaxyEntity entity)
                : base(planetId, entity)
            {
                _line = line;
                // Records whether ShowForFleetLine already set the popup up from a known entity.
                // That decides between Reset and a first Setup once the loaded entity arrives.
                _existed = entity != null;
            }

            protected override void Update(GalaxyEntity entity)
            {
                base.Update(entity);
                if (_existed)
                    Popup.Reset(_line, entity);
                else
                    Popup.Setup(_line, entity, false);
            }
        }

        class GalaxyEntityUpdateRequest : UpdateRequest
        {
            public GalaxyEntityUpdateRequest(PlanetId planetId, GalaxyEntity entity)
                : base(planetId, entity)
            {
            }

            protected override void Update(GalaxyEntity entity)
            {
                base.Update(entity);
                // Sets up the popup again with the loaded entity, with the animation allowed
                // (instantly is false).
                Popup.Setup(entity, false);
            }
        }
        
        #endregion
    }
}
