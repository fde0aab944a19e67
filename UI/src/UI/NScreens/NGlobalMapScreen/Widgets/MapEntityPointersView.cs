/*
 * Shows screen pointers toward planets, with one pooled pointer view for each planet id. The
 * container builds the border line equations from its border widgets when a pointer is shown. Its
 * view model forwards discrete UI update ticks and teleport events. On each tick every active
 * pointer is refreshed with the current rect corners, and on a teleport the pointer moves from the
 * old planet to the new one. Activating the container shows a pointer to the player's own planet,
 * and deactivating it releases every pointer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Client.Wrappers;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.Helpers.Geometry;
using QUATELOR.Common.Pools;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;


namespace UI.NScreens.NGlobalMapScreen.Widgets
{
    public class MapEntityPointersView : ViewBase<MapEntityPointersViewModel, MapEntityPointersViewParams>
    {
        [SerializeField] private UIWidget _invisibilityRect = default;
        [SerializeField] private UIWidget _visibilityRect = default;
        /// <summary>
        /// Read in order: each widget connects to the next, and the last one connects back to the
        /// first, forming a closed border.
        /// </summary>
        [SerializeField] private UIWidget[] _borderWidgets = default;
        [SerializeField] private MapEntityPointerView _pointerPrefab = default;
        
        private ViewPool<MapEntityPointerView> _viewPool = new ViewPool<MapEntityPointerView>();
        /// <summary>
        /// Pointers currently in use; Show keeps this to at most one per planet id.
        /// </summary>
        private List<MapEntityPointerView> _activeViews = new List<MapEntityPointerView>();

        public void Show(PlanetId planetId)
        {
            var activeView = _activeViews.FirstOrDefault(v => v.PlanetId.Equals(planetId));
            if (activeView != null)
                return;

            MapEntityPointerView view = _viewPool.GetView(transform);
            _activeViews.Add(view);

            var borderLines = new LineEquation[_borderWidgets.Length];
            for (int i = 0, last = _borderWidgets.Length - 1; i <= last; ++i)
            {
                var first = i;
                var second = (i < last) ? i + 1 : 0;

                borderLines[i] = new LineEquation(
                    _borderWidgets[first].cachedTransform.position,
                    _borderWidgets[second].cachedTransform.position
                );
            }

            // The border lines are fixed at show time from the widgets' current positions, while
            // Updated later passes only fresh rect corners.
            view.Activate(new MapEntityPointerViewParams(planetId, borderLines, _invisibilityRect.worldCorners, _visibilityRect.worldCorners));
        }

        /// <summary>
        /// Returns whether a pointer existed, and Teleported relies on this; the view goes back to
        /// the pool for reuse.
        /// </summary>
        public bool Hide(PlanetId planetId)
        {
            MapEntityPointerView view = _activeViews.FirstOrDefault(v => v.PlanetId.Equals(planetId));
            if (view == null)
                return false;

            _activeViews.Remove(view);
            _viewPool.ReleaseView(view);

            return true;
        }

        public void HideAll()
        {
            foreach (MapEntityPointerView view in _activeViews)
                _viewPool.ReleaseView(view);

            // The list is cleared only after the loop, so it is not changed while it is being
            // iterated.
            _activeViews.Clear();
        }

        protected override void OnInitialized()
        {
            _viewPool.Initialize(_pointerPrefab);
        }

        protected override void OnDeinitialized()
        {
            _viewPool.Deinitialize();
        }

        protected override void OnActivated(bool instantly)
        {
            GameClientController gameClient = GameClient.Instance;
            ClientPlanetProvider playerPlanetProvider = gameClient.PlanetProvider;
            UserPlanet playerPlanet = playerPlanetProvider.UserPlanet;

            // The player's own planet always gets a pointer when the container activates.
            Show(playerPlanet.Id);
        }

        protected override void OnDeactivated(bool instantly)
        {
            HideAll();
        }

        protected override void Subscribe()
        {
            ViewModel.OnUpdate.Subscribe(Updated);
            ViewModel.OnTeleported.Subscribe(Teleported);
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnUpdate.Del(Updated);
            ViewModel.OnTeleported.Del(Teleported);
        }

        void Teleported(PlanetId oldPlanetId, PlanetId newPlanetId)
        {
            // When player is teleported to DomeHome, SolarInfo has to be cached
            // already but sometimes it is not. In this situation LocalPlanet
            // will never be resolved and we will never be able to see the pointer towards
            // the player's DomeHome. 
            GameClient.Instance?.Map?.GetSolarInfoHard(newPlanetId);

            // Was needed when DomeHome is not always visible.
            // Now, if player is on the DomeHome, the officer does not show but
            // because the officer was shown before it lefts a view in the _activeView list
            // that is not cleared up.
            // This piece of code fixes the problem.
            if (Hide(oldPlanetId))
                Show(newPlanetId);
        }

        void Updated()
        {
            // The corners are read once per tick and shared by every active pointer.
            Vector3[] invisibilityRect = _invisibilityRect.worldCorners;
            Vector3[] visibilityRect = _visibilityRect.worldCorners;

            foreach (MapEntityPointerView view in _activeViews)
                view.Refresh(invisibilityRect, visibilityRect);
        }
    }

    /// <summary>
    /// Relays two sources to the view: each tick of the discrete common UI update becomes OnUpdate,
    /// and the model's teleport event becomes OnTeleported.
    /// </summary>
    public class MapEntityPointersViewModel : ViewModelBase<MapEntityPointersViewParams, Client.Monitors.GameEventsMonitor>
    {
        public EventTrigger OnUpdate = new EventTrigger();
        public EventTrigger<PlanetId, PlanetId> OnTeleported = new EventTrigger<PlanetId, PlanetId>();

        protected override void Subscribe()
        {
            GameClient.Instance.DiscreteUpdateCommonUiSystem.Subscribe(Updated);
            Model.OnTeleported += Teleported;
        }

        protected override void Unsubscribe()
        {
            GameClient.Instance.DiscreteUpdateCommonUiSystem.Unsubscribe(Updated);
            Model.OnTeleported -= Teleported;
        }

        void Teleported(PlanetId oldPlanetId, PlanetId newPlanetId)
        {
            OnTeleported.Publish(oldPlanetId, newPlanetId);
        }

        void Updated()
        {
            OnUpdate.Publish();
        }
    }

    public class MapEntityPointersViewParams : ViewParamsBase
    {
    }

    /// <summary>
    /// Shows a single pointer. Its view model supplies the alpha, visibility, projected position,
    /// pivot, direction and distance that place the pointer, turn it and label it.
    /// </summary>
    public class MapEntityPointerView : ViewBase<MapEntityPointerViewModel, MapEntityPointerViewParams>
    {
        [SerializeField] private UIWidget _widget = default;
        [SerializeField] private UILabel _distanceLabel = default;
        [SerializeField] private Transform _pointerBgTransform = default;
        [SerializeField] private UIButton _button = default;

        public PlanetId PlanetId
        {
            // Valid only after Activate has supplied the params.
            get { return ViewParams.PlanetId; }
        }

        public void Refresh(Vector3[] invisibilityWorldCorners, Vector3[] visibilityWorldCorners)
        {
            ViewModel.Refresh(invisibilityWorldCorners, visibilityWorldCorners);
        }

        protected override void OnActivated(bool instantly)
        {
            Refresh();
        }

        void Refresh()
        {
            // Alpha is applied even when the pointer is not visible, while position and distance
            // are updated only when it is.
            _widget.alpha = ViewModel.Alpha;

            if (!ViewModel.IsVisible) return;
            
            PositionPointer();
            // The distance is rounded up before formatting, so 12.1 shows as 13.
            _distanceLabel.text = ValueFormatHelper.ApplyFormatInt(Mathf.CeilToInt((float)ViewModel.Distance), NFormatHelperEnums.ValueFormatLong.Default);
        }

        /// <summary>
        /// Places the pointer at the projected entity position, then shifts it by the pivot offset.
        /// Example: pivot (0, 0.5) on a widget 100 wide moves it 50 right and 0 up. After that it
        /// turns the background to face the direction.
        /// </summary>
        void PositionPointer()
        {
            Vector3 entityProjectedPosition = ViewModel.EntityProjectedPosition;
            // Keeps the widget's own depth, so only x and y follow the projection.
            entityProjectedPosition.z = _widget.cachedTransform.position.z;
            transform.position = entityProjectedPosition;

            // Offset pointer to be exactly pointing at entity itself
            transform.localPosition += new Vector3(
                (0.5f - ViewModel.PointerPivot.x) * _widget.width,
                (0.5f - ViewModel.PointerPivot.y) * _widget.height
            );

            Vector3 pointerDirection = ViewModel.Direction;
            // Rotates the direction a quarter turn clockwise: (1,0) becomes (0,-1), which becomes
            // the background's up axis when looking along Vector3.back.
            Vector2 target = new Vector2(pointerDirection.y, -pointerDirection.x);
            _pointerBgTransform.rotation = Quaternion.LookRotation(Vector3.back, target);
        }

        protected override void Subscribe()
        {
            ViewModel.OnChanged.Subscribe(Changed);
            // Paired with RemoveIfPresent in Unsubscribe, so the click handler is added and
            // removed together with the view model subscription.
            _button.onClick.AddIfNotPresent(ButtonClicked);
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnChanged.Del(Changed);
            _button.onClick.RemoveIfPresent(ButtonClicked);
        }

        void ButtonClicked()
        {
            ViewModel.Clicked();
        }

        void Changed()
        {
            Refresh();
        }
    }
}
