/*
 * Shows one target at a time, either a galaxy entity or a fleet. Each Setup overload records the
 * target kind in _shownEntity and the target in _cachedGalaxyEntity or _targetFlight. It then
 * fills the header, menu and matching visual set, points the follow target at the object and calls
 * ToggleVisibility. ToggleVisibility sets the shown flag and runs SetState, which plays the
 * animator state and picks the visual set from _shownEntity. When the popup hides, _shownEntity is
 * cleared and a cached entity gets its label back and its handlers removed; Update hides the popup
 * once a shown flight ends. Init must run before any Setup, because both paths use the controller
 * and mode model it stores.
 */
using System;
using System.Linq;
using Client.Base;
using Client.Extensions;
using Client.Wrappers.Tutorial;
using Core;
using Core.Utilities.Extensions;
using Game.Common.Visual;
using Game.GlobalMode;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Visual.Fleets;
using QUATELOR;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Popups;
using QUATELOR.Screens;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using UI.Helpers;
using UnityEngine;
using Action = System.Action;

namespace UI.NScreens.NGlobalMapScreen.Widgets
{
    /// <summary>
    /// Context popup for the selected planet, NPC resource station or fleet. It handles show and
    /// hide animations, follows the target on screen, hides the target's map label and manages
    /// bookmarking.
    /// </summary>
    public class MapObjectPopupContextMenu : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Hide resets this to false before starting the hide.
        /// </summary>
        public bool WantsToShow;

        /// <summary>
        /// Kind of target now shown. SetState uses it to choose the visual set, ShowClickCatcher
        /// and Update read it, and a hide sets it back to None.
        /// </summary>
        [SerializeField]
        private Entity _shownEntity;

        [SerializeField]
        private MapObjectPopupContextMenuHeader _header;

        [SerializeField]
        private PlanetUIVisuals _planetVisuals;

        /// <summary>
        /// There is one visual set per NPC faction; Setup fills only the one that matches the
        /// station's faction.
        /// </summary>
        [SerializeField]
        private NPCStationUIVisuals _metalVisuals;

        [SerializeField]
        private NPCStationUIVisuals _antimatterVisuals;

        [SerializeField]
        private NPCStationUIVisuals _polymerVisuals;

        /// <summary>
        /// Every animator gets the same state name, built with PreviewAnimationState.ToString, so
        /// each animator needs states named exactly like those enum members.
        /// </summary>
        [SerializeField]
        private Animator[] _animators;

        /// <summary>
        /// Keeps the popup placed over its target; the SetupFollow overloads replace its source.
        /// </summary>
        [SerializeField]
        private NFollowTarget _followTarget;

        /// <summary>
        /// Turned on for galaxy entities and off for fleets.
        /// </summary>
        [SerializeField]
        private GameObject _backgroundFade;

        [SerializeField]
        private MapCoordinatesWidget _coordinatesWidget;

        /// <summary>
        /// Widget whose bounds FitPopupToScreen measures.
        /// </summary>
        [SerializeField]
        private UIWidget _bounds;

        /// <summary>
        /// Active only while an entity popup is shown; ShowClickCatcher decides its state.
        /// </summary>
        [SerializeField]
        private GameObject _clickCatcher;

        [SerializeField]
        private UIButton _buttonAddBookmark;

        public MapObjectPopupContextMenuMenu Menu;

        private GlobalMapModeModel _modeModel;
        /// <summary>
        /// Non-null from an entity Setup until the next hide or OnDisable; during that time its map
        /// label is hidden and handlers are attached to it.
        /// </summary>
        private GalaxyEntity _cachedGalaxyEntity;
        /// <summary>
        /// Checked every frame by Update, but only while _shownEntity is Fleet or FakeFleet; a hide
        /// does not clear it.
        /// </summary>
        private IFlight _targetFlight;

        /// <summary>
        /// Raw flag; the IsShown property adds the animation check on top of it.
        /// </summary>
        private bool _isShown;
        private bool _isInited;

        private ModeController _controller;

        #endregion

        #region Properties

        public bool IsShown
        {
            // While the ShowFromStart animation plays, the popup does not count as shown yet, so a
            // repeated Setup for the same entity is not ignored mid-animation.
            get => _isShown && !IsShowInProgress();
            set => _isShown = value;
        }

        public bool HasEntity => _cachedGalaxyEntity != null;

        /// <summary>
        /// Throws when no entity is cached, so callers check HasEntity first.
        /// </summary>
        public PlanetId PlanetId => _cachedGalaxyEntity.Id;

        #endregion

        #region Public methods

        /// <summary>
        /// Idempotent; later calls with a different controller are ignored.
        /// </summary>
        public void Init(ModeController controller)
        {
            if (_isInited)
            {
                return;
            }

            // Kept for SetupFollow, which needs the controller's FleetLineController.
            _controller = controller;

            _modeModel = _controller.Model;

            // The follow target gets both the UI camera and the map camera, so it can place a UI
            // widget over a map position.
            _followTarget.UICamera = _controller.InputHandler.Camera;
            _followTarget.GameCamera = _controller.Model.MapCamera;

            // Menu gets a back-reference before any Setup can reach it.
            Menu.Init(this);

            _planetVisuals.Init();
            _polymerVisuals.Init();
            _metalVisuals.Init();
            _antimatterVisuals.Init();

            _isInited = true;
        }

        public void Setup(GalaxyEntity entity, bool instantly)
        {
            // Hide(false, false) does nothing in tutorial mode, so there a null entity leaves the
            // popup open.
            if (entity == null)
            {
                Hide(false, false);
                return;
            }

            if (entity.IsNpc)
            {
                var station = entity as NpcStation;
                // Destroyed stations leave the current popup unchanged.
                if (station != null && station.IsDestroyed)
                {
                    return;
                }
            }

            // Showing the same entity again is a no-op. A repeat call during ShowFromStart does
            // run again, but the block below unsubscribes before the new handlers are added, so
            // none are doubled.
            if (IsShown && _cachedGalaxyEntity != null && entity == _cachedGalaxyEntity)
            {
                return;
            }

            _backgroundFade.SetActive(true);

            // The label hidden for the previous entity is restored before the popup switches to
            // the new one.
            if (_cachedGalaxyEntity != null)
            {
                _modeModel.ModeController.LabelsVisibilityController.ShowLabel(_cachedGalaxyEntity.Id);
                Unsubscribe();
            }

            _cachedGalaxyEntity = entity;

            // NpcStation and Unknown get their own cases; any other category is cast to
            // GalaxyPlanet.
            switch (entity.Category)
            {
                case EntityCategory.NpcStation:
                    var npc = (NpcStation)entity;
                    Menu.Setup(npc);

                    // Each faction selects its own visual set; SetState later shows only the set
                    // that matches _shownEntity.
                    switch (npc.Faction)
                    {
                        case NpcFaction.Antimatter:
                            _shownEntity = Entity.Antimatter;
                            _antimatterVisuals.Setup(npc);
                            break;
                        case NpcFaction.Metal:
                            _shownEntity = Entity.Metal;
                            _metalVisuals.Setup(npc);
                            break;
                        case NpcFaction.Polymer:
                            _shownEntity = Entity.Polymer;
                            _polymerVisuals.Setup(npc);
                            break;
                    }
                    break;

                // An Unknown entity shows nothing. If the popup is open it is asked to hide, and
                // that hide also drops the entity just cached above.
                case EntityCategory.Unknown:
                    _shownEntity = Entity.None;
                    if (IsShown)
                    {
                        Hide(false, false);
                    }
                    return;
                default:
                    var planet = (GalaxyPlanet)entity;
                    Menu.Setup(planet);

                    // The planet's static info is passed to the visuals together with the live
                    // planet object.
                    var planetInfo = (PlanetInfo)planet.ToEntityInfo();

                    _shownEntity = Entity.Planet;
                    _planetVisuals.Setup(_modeModel, planetInfo.Static, planet);
                    // Subscribed on every Setup. Unsubscribe removes it when the popup hides or
                    // switches to another entity.
                    planet.OnDefeatedTimeChanged += OnDefeatedTimeChanged;

                    if (planet.BelongsToCurrentUser())
                    {
                        var buffsModule = GameClient.Instance.User.Buffs;
                        // The buff-removed handler is attached only while a GalaxyVision buff
                        // exists, so the shield visuals can refresh when that buff expires.
                        var galaxyVision = buffsModule.GetBuffsOfType(BoostTypes.GalaxyVision).FirstOrDefault();
                        if (galaxyVision != null)
                        {
                            buffsModule.OnBuffRemoved += OnBuffRemoved;
                        }
                    }
                    break;
            }

            // Follow, header, animation and coordinates are set for every entity that reaches this
            // point, planets and NPC stations alike.
            SetupFollow(entity);
            _header.Setup(entity, true);
            ToggleVisibility(true, instantly);
            _coordinatesWidget.SetCoordinates(entity.Id);

            // The label stays hidden while the popup shows this entity. It is shown again on the
            // next Setup, on a hide through ToggleVisibility, or in OnDisable.
            _modeModel.ModeController.LabelsVisibilityController.HideLabel(entity.Id);

            // The bookmark button comes back on each Setup; AddIfNotPresent keeps repeated Setups
            // from adding a second click handler.
            _buttonAddBookmark.gameObject.SetActive(true);
            _buttonAddBookmark.onClick.AddIfNotPresent(OnButtonAddBookmark);
            // Removed again by the Del call in Unsubscribe.
            BookmarkEvents.OnBookmarkAdded.Subscribe(OnBookmarkAdded);

            // Runs after everything else is laid out so that the measured widget bounds match what
            // is actually shown.
            FitPopupToScreen();
        }

        private void OnBookmarkAdded()
        {
            // The check guards against the button object having been destroyed before the bookmark
            // event arrives.
            if (_buttonAddBookmark != null)
            {
                _buttonAddBookmark.gameObject.SetActive(false);
            }
        }

        public void FitPopupToScreen()
        {
            // The bounds are measured relative to the UI camera object, then passed to
            // GlobalMapModeHelper.MoveCameraToFitWidget.
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(QUATELORSystem.Instance.UICameraObject.transform, _bounds.transform, false, true);

            GlobalMapModeHelper.MoveCameraToFitWidget(bounds);
        }

        public void Setup(FleetLine fleetLine, GalaxyEntity homeEntity, bool instantly)
        {
            // A missing line or home entity leaves the popup as it is.
            if (fleetLine == null || homeEntity == null)
            {
                return;
            }

            var fleetInfo = fleetLine.Flight;

            // Fake flights from the fleet-send preview are tracked separately from real ones.
            var shownEntityType = fleetInfo is global::UI.NScreens.NFleetSendScreen.FlightFakeProvider.FakeFlight
                ? Entity.FakeFleet : Entity.Fleet;

            // A flight that has ended or is no longer tracked is never shown; nothing in the popup
            // changes.
            if (!IsFlightShown(shownEntityType, fleetInfo))
            {
                return;
            }

            _backgroundFade.SetActive(false);

            // Stored so that Update can close the popup once this flight disappears.
            _targetFlight = fleetInfo;

            if (fleetInfo is global::UI.NScreens.NFleetSendScreen.FlightFakeProvider.FakeFlight)
            {
                _shownEntity = Entity.FakeFleet;
            }
            else
            {
                _shownEntity = Entity.Fleet;
            }

            _header.Setup(homeEntity, false);
            // Coordinates and the bookmark button are used only for galaxy entities, so both are
            // hidden for fleets.
            _coordinatesWidget.Hide();
            Menu.Setup(fleetInfo);
            _buttonAddBookmark.gameObject.SetActive(false);
            // The follow source follows the flight along its line through the controller's
            // FleetLineController. Unlike the entity overload, this path does not set
            // _followTarget.enabled.
            SetupFollow(fleetInfo, fleetLine);
            ToggleVisibility(true, instantly);
        }

        /// <summary>
        /// Refreshes the header and menu for a fleet that is already shown, without animation or a
        /// new follow source.
        /// </summary>
        public void Reset(FleetLine fleetLine, GalaxyEntity homeEntity)
        {
            if (fleetLine == null || homeEntity == null)
            {
                return;
            }

            var fleetInfo = fleetLine.Flight;

            var shownEntityType = fleetInfo is global::UI.NScreens.NFleetSendScreen.FlightFakeProvider.FakeFlight
                ? Entity.FakeFleet : Entity.Fleet;

            // Unlike Setup, Reset does not touch the follow target, the animation or
            // _targetFlight.
            if (!IsFlightShown(shownEntityType, fleetInfo))
            {
                return;
            }

            _header.Setup(homeEntity, false);
            _coordinatesWidget.Hide();
            Menu.Setup(fleetInfo);
        }

        public void Hide(bool instantly, bool buttonPressed = false)
        {
            // During the tutorial only an explicit button press may close the popup.
            if (TutorialHelper.IsInTutorialMode && !buttonPressed)
            {
                return;
            }

            // The flag is cleared even when ToggleVisibility then skips a repeat hide.
            WantsToShow = false;
            ToggleVisibility(false, instantly);
        }

        public UIButton GetAttackButton()
        {
            return Menu.GetAttackButton();
        }

        #endregion

        #region Private methods

        private void OnDefeatedTimeChanged(GalaxyPlanet galaxyPlanet, DateTime dateTime)
        {
            _planetVisuals.ValidateFxDestroyed(galaxyPlanet);
        }

        private void SetState(PreviewAnimationState newState)
        {
            // These states are end or restart states, so they are applied with a zero cross-fade;
            // only Hide blends over 0.2 s.
            var everything = newState == PreviewAnimationState.Hidden ||
                newState == PreviewAnimationState.Shown ||
                newState == PreviewAnimationState.HideFromStart ||
                newState == PreviewAnimationState.ShowFromStart;

            // The second argument of ToggleVisibility hides a visual instantly. It is true for
            // non-matching entity types and for the Hidden and Shown end states.
            var hide = newState == PreviewAnimationState.Hidden || newState == PreviewAnimationState.Shown;
            var show = newState == PreviewAnimationState.Show || newState == PreviewAnimationState.Shown || newState == PreviewAnimationState.ShowFromStart;

            for (int i = 0, count = _animators.Length; i < count; i++)
            {
                if (everything || show)
                {
                    _animators[i].CrossFade(newState.ToString(), 0);
                }
                else
                {
                    _animators[i].CrossFade(newState.ToString(), 0.2f);
                }
            }

            // Example: with Planet shown and ShowFromStart, show is true and hide is false. The
            // planet visuals get (true, false), and the three station sets get (false, true), so
            // they are hidden at once.
            var planet = _shownEntity == Entity.Planet;
            var polymer = _shownEntity == Entity.Polymer;
            var metal = _shownEntity == Entity.Metal;
            var antimatter = _shownEntity == Entity.Antimatter;

            _planetVisuals.ToggleVisibility(show && planet, hide || !planet);
            _polymerVisuals.ToggleVisibility(show && polymer, hide || !polymer);
            _metalVisuals.ToggleVisibility(show && metal, hide || !metal);
            _antimatterVisuals.ToggleVisibility(show && antimatter, hide || !antimatter);
        }

        /// <summary>
        /// Checks layer 0 of each animator; the show counts as in progress if any one of them is in
        /// ShowFromStart.
        /// </summary>
        private bool IsShowInProgress()
        {
            foreach (var animator in _animators)
            {
                var state = animator.GetCurrentAnimatorStateInfo(0);
                if (state.IsName(PreviewAnimationState.ShowFromStart.ToString()))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ShowClickCatcher()
        {
            // Fleet popups never get a click catcher.
            if (_shownEntity == Entity.FakeFleet || _shownEntity == Entity.Fleet)
            {
                return false;
            }

            // Reads IsShown, so it must run after ToggleVisibility has set the flag.
            return IsShown;
        }

        private void ToggleVisibility(bool isShown, bool instantly)
        {
            // When UI animation is off, every change is applied at once.
            instantly = instantly || !QUATELORHelper.AnimateUI;

            // A non-instant hide of an already hidden popup would replay the hide animation, so it
            // is skipped.
            if (!isShown && !_isShown && !instantly)
            {
                return;
            }

            // Set before ShowClickCatcher and SetState so that both see the new state.
            IsShown = isShown;

            // Fleets get no click catcher, so map input behind a fleet popup keeps working.
            _clickCatcher.gameObject.SetActive(ShowClickCatcher());

            if (isShown)
            {
                SetState(instantly ? PreviewAnimationState.Shown : PreviewAnimationState.ShowFromStart);
            }
            else
            {
                SetState(instantly ? PreviewAnimationState.Hidden : PreviewAnimationState.Hide);

                // Cleared after SetState, because SetState still needs the old kind to animate the
                // right visual set out. With None, Update's flight check passes, so Update stops
                // calling Hide.
                _shownEntity = Entity.None;

                // For fleet popups no entity is cached, so there is no label to restore and
                // nothing to unsubscribe.
                if (_cachedGalaxyEntity != null)
                {
                    _modeModel.ModeController.LabelsVisibilityController.ShowLabel(_cachedGalaxyEntity.Id);
                    Unsubscribe();
                    _cachedGalaxyEntity = null;
                }
            }
        }

        private void OnAfterHide()
        {
            // All four sets are snapped hidden, whichever one was shown.
            _planetVisuals.HideInstantly();
            _metalVisuals.HideInstantly();
            _antimatterVisuals.HideInstantly();
            _polymerVisuals.HideInstantly();
        }

        private void SetupFollow(IFlight flight, FleetLine line)
        {
            _followTarget.SetSource(new FlightTargetSource(flight, line, _controller.FleetLineController));
        }

        private void SetupFollow(GalaxyEntity galaxyEntity)
        {
            _followTarget.enabled = true;

            // The position comes from the entity id through EntityInfoStaticResolver and is then
            // converted from tile to world space.
            var entityTilePosition = EntityInfoStaticResolver.GeneratePosition(galaxyEntity.Id).ToVec2();
            var entityWorldPosition = TiledWorldConverter.ConvertToWorldFrom(entityTilePosition);

            // The position is captured once, which is valid because galaxy entities are placed by
            // their id.
            _followTarget.SetSource(new NFollowTarget.FuncSource(() => entityWorldPosition));
        }

        private void OnBuffRemoved(Buff buff)
        {
            // The cast gives null when the cached entity is an NPC station or nothing is cached.
            var planet = _cachedGalaxyEntity as GalaxyPlanet;

            // The shield is rechecked only when a GalaxyVision buff is removed while a planet is
            // shown.
            if (buff.Params.BuffType == BoostTypes.GalaxyVision && planet != null)
            {
                _planetVisuals.ValidateShield(planet);
            }
        }

        private void Unsubscribe()
        {
            var galaxyPlanet = _cachedGalaxyEntity as GalaxyPlanet;
            if (galaxyPlanet != null)
            {
                // Uses the same ownership condition as Setup. Removing a handler that Setup never
                // added, because no GalaxyVision buff existed, has no effect on a C# event.
                if (galaxyPlanet.BelongsToCurrentUser())
                {
                    var buffsModule = GameClient.Instance.User.Buffs;
                    buffsModule.OnBuffRemoved -= OnBuffRemoved;
                }

                // The bookmark click handler is removed only when a planet was cached, but the
                // bookmark-added subscription below is removed in every case.
                _buttonAddBookmark.onClick.RemoveIfPresent(OnButtonAddBookmark);
                galaxyPlanet.OnDefeatedTimeChanged -= OnDefeatedTimeChanged;
            }
            BookmarkEvents.OnBookmarkAdded.Del(OnBookmarkAdded);
        }

        private void OnButtonAddBookmark()
        {
            int id;

            // GetAvaibleId returns false when all bookmark slots are taken.
            if (GameClient.Instance.User.Bookmarks.GetAvaibleId(out id))
            {
                var screenParameters = new SubwindowScreenParameters();
                MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.Bookmarks, screenParameters);
                // The bookmarks screen is opened first, then the cached entity and its id are
                // published for it.
                BookmarkEvents.AddBookmarkWindowOpen.Publish(_cachedGalaxyEntity, PlanetId);
            }
            else
            {
                MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(
                    NLocaleSystem.GetString("bookmarks_no_empty_slots"),
                    UIPopupSystem.PopupPriority.Normal,
                    PopupParamsBase.PopupParamsType.Unknown);
            }
        }

        /// <summary>
        /// Every frame, the popup closes itself once the shown flight has ended or is no longer
        /// tracked. Non-fleet entities always pass this check.
        /// </summary>
        protected void Update()
        {
            // Hide(false, false) is blocked in tutorial mode, so there the check runs again every
            // frame until the popup can close.
            if (!IsFlightShown(_shownEntity, _targetFlight))
            {
                Hide(false, false);
            }
        }

        private static bool IsFlightShown(Entity type, IFlight flight)
        {
            var instance = GameClient.Instance;

            if (type == Entity.Fleet)
            {
                // A real Flight stays shown only while it is in the user's own flight list.
                var f = flight as Flight;
                if (f != null)
                {
                    if (!instance.User.Flights.Flights.Contains(f))
                    {
                        return false;
                    }
                }
                else
                {
                    var fakeFlight = flight as global::UI.NScreens.NFleetSendScreen.FlightFakeProvider.FakeFlight;
                    // A non-Flight fleet stays shown while the store holds an equal flight or it
                    // is a visible fake, but never once its end time has passed.
                    if ((!instance.FlightsStore.HasEqualFlight(flight) && (fakeFlight == null || !fakeFlight.Shown)) || flight.TimeFlightEnded <= SharedTime.Instance.Now)
                    {
                        return false;
                    }
                }
            }

            // A FakeFleet stays shown only while its fake flight exists and is marked Shown.
            if (type == Entity.FakeFleet)
            {
                var fakeFlight = flight as global::UI.NScreens.NFleetSendScreen.FlightFakeProvider.FakeFlight;
                if (fakeFlight == null || !fakeFlight.Shown)
                {
                    return false;
                }
            }

            // Galaxy entity kinds and None always pass.
            return true;
        }

        /// <summary>
        /// Restores the label and clears visuals when the object is disabled. Event handlers are
        /// not removed here.
        /// </summary>
        protected void OnDisable()
        {
            // Runs before the label is restored, so no catcher stays active on a disabled popup.
            _clickCatcher.gameObject.SetActive(false);

            if (_cachedGalaxyEntity != null)
            {
                _modeModel.ModeController.LabelsVisibilityController.ShowLabel(_cachedGalaxyEntity.Id);
                _cachedGalaxyEntity = null;
            }

            OnAfterHide();
        }

        #endregion

        #region SubClasses

        /// <summary>
        /// Metal, Antimatter and Polymer match the NpcFaction values handled in Setup; Fleet and
        /// FakeFleet tell real flights from preview flights.
        /// </summary>
        public enum Entity
        {
            None,
            Planet,
            Metal,
            Antimatter,
            Polymer,
            Fleet,
            FakeFleet,
        }

        /// <summary>
        /// Each member name is also an animator state name, because SetState and IsShowInProgress
        /// use ToString; renaming a member means renaming the state in every animator.
        /// </summary>
        private enum PreviewAnimationState
        {
            Show,
            ShowFromStart,
            Hide,
            HideFromStart,
            Shown,
            Hidden,
        }

        #endregion
    }
}
