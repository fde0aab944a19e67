/*
 * Hosts the league screen, switching between a league system tab and a league details tab for
 * players or corporations. Activation creates a render pool shared by both sub-views, activates
 * them and asks the view model to load the player's own user and corporation leagues. View model
 * events then drive UpdateScreenContents, which shows the sub-view for the current tab mode once
 * the entity is loaded and sets it up for the current league type. Tab toggles are synced from the
 * view model in the first Update after activation. Deactivation disposes the system view and the
 * pool.
 */
namespace UI.NScreens.LeagueScreen
{
    using Model;
    using QUATELOR.Common.BaseMVVM;
    using QUATELOR.Navigation;
    using UI.NScreens.LeaguesSystemScreen;
    using UnityEngine;

    public class LeagueScreenView : ScreenViewBase<LeagueScreenViewModel, LeagueScreenParameters>
    {
        [SerializeField]
        private UIToggle _playersToggle;

        [SerializeField]
        private UIToggle _corporationsToggle;

        [SerializeField]
        private LeagueDetailsView _leagueDetails;

        [SerializeField]
        private LeagueSystemView _leagueSystem;

        [SerializeField]
        private LeagueScreenViewStateController _viewStateController;

        [SerializeField]
        private GameObject _renderPoolPrefab;
        
        /// <summary>
        /// False from activation until the first Update syncs the toggles; it keeps toggle
        /// callbacks fired by that sync from switching the league type.
        /// </summary>
        private bool _tabButtonsUpdated;
        private LeagueRenderObjectsPool _renderPool;

        public void ShowPlayersTab()
        {
            // Toggle callbacks check value, so only the toggle that is now on switches the league
            // type, and only after the initial sync.
            if (_playersToggle.value && _tabButtonsUpdated)
            {
                ViewModel.SwitchLeagueType(LeagueType.Players);
            }
        }

        public void ShowCorporationsTab()
        {
            if (_corporationsToggle.value && _tabButtonsUpdated)
            {
                ViewModel.SwitchLeagueType(LeagueType.Corporations);
            }
        }

        public void OnHideStarted()
        {
            _leagueDetails.Deactivate(false);
            _leagueSystem.Deactivate(false);
        }

        public void ShowLeagueSystem()
        {
            ViewModel.SetCurrentTabMode(LeagueTabMode.System);
        }

        public void UpdateLeague(LeagueType leagueType)
        {
            ViewModel.LoadMyLeague(leagueType);
        }

        #region UiScreenView<T>

        protected override void OnInitialized()
        {
            base.OnInitialized();
            _leagueSystem.Initialize();
            _leagueDetails.Initialize();
        }

        protected override void OnDeinitialized()
        {
            base.OnDeinitialized();
            _leagueSystem.Deinitialize();
            _leagueDetails.Deinitialize();
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            _tabButtonsUpdated = false;
            // The pool is created before the sub-views activate, so both already hold it.
            CreateRenderPool();
            
            _leagueSystem.Activate();
            _leagueDetails.Activate();

            // Both loads are requested. Each completion updates the system view's level but
            // refreshes contents only when it matches the current league type.
            ViewModel.LoadMyLeague(LeagueType.Players);
            ViewModel.LoadMyLeague(LeagueType.Corporations);
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);

            _leagueSystem.Deactivate(false);
            _leagueSystem.Dispose();

            _leagueDetails.Deactivate(false);

            if (_renderPool != null)
            {
                _renderPool.Dispose();
                Destroy(_renderPool.gameObject);
            }
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            ViewModel.ScreenModeChanged += OnScreenModeChanged;
            ViewModel.MyUsersLeagueLoaded += OnMyUsersLeagueLoaded;
            ViewModel.MyCorpsLeagueLoaded += OnMyCorpsLeagueLoaded;
            // When loading starts, only visibility is re-evaluated against CurrentEntityLoaded.
            ViewModel.LoadingStarted += UpdateWidgetVisibility;

            _leagueSystem.LeagueSelected += OnLeagueSelectedInSystem;
            _leagueDetails.LoadMyPosition += OnLoadMyPositionRequested;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewModel.ScreenModeChanged -= OnScreenModeChanged;
            ViewModel.MyUsersLeagueLoaded -= OnMyUsersLeagueLoaded;
            ViewModel.MyCorpsLeagueLoaded -= OnMyCorpsLeagueLoaded;
            ViewModel.LoadingStarted -= UpdateWidgetVisibility;

            _leagueSystem.LeagueSelected -= OnLeagueSelectedInSystem;
            _leagueDetails.LoadMyPosition -= OnLoadMyPositionRequested;
        }

        #endregion

        #region UI Updates

        private void UpdateScreenContents()
        {
            UpdateWidgetVisibility();

            if (ViewModel.CurrentTabMode == LeagueTabMode.Details)
            {
                EnterLeagueDetails(ViewModel.CurrentLeagueType);
            }
            else
            {
                EnterLeagueSystem(ViewModel.CurrentLeagueType);
            }
        }

        private void EnterLeagueDetails(LeagueType leagueType)
        {
            if (leagueType == LeagueType.Players)
            {
                // Players get the selected user level and the player's user entry; any other type
                // gets the corporation pair.
                _leagueDetails.SetupUser(ViewModel.SelectedUsersLevel, ViewModel.MyLeagueUser);
            }
            else
            {
                _leagueDetails.SetupCorporation(ViewModel.SelectedCorpsLevel, ViewModel.MyLeagueCorp);
            }

            _leagueDetails.SwitchLeagueType(leagueType);
        }

        private void EnterLeagueSystem(LeagueType leagueType)
        {
            _leagueSystem.SwitchLeagueType(leagueType);
        }

        #endregion

        #region Events Handling

        /// <summary>
        /// Contents are updated before the tween starts, so the tween runs on the new layout.
        /// </summary>
        private void OnScreenModeChanged()
        {
            UpdateScreenContents();
            _viewStateController.StartUpdateTween();
        }

        private void OnMyUsersLeagueLoaded()
        {
            _leagueSystem.SetUsersLevel(ViewModel.MyUsersLevel);

            if (ViewModel.CurrentLeagueType == LeagueType.Players)
            {
                UpdateScreenContents();
                _viewStateController.StartUpdateTween();
            }
        }

        private void OnMyCorpsLeagueLoaded()
        {
            _leagueSystem.SetCorpsLevel(ViewModel.MyCorpsLevel);

            if (ViewModel.CurrentLeagueType == LeagueType.Corporations)
            {
                UpdateScreenContents();
                _viewStateController.StartUpdateTween();
            }
        }

        private void OnLeagueSelectedInSystem(LeagueType leagueType, LeagueLevel leagueLevel)
        {
            ViewModel.ShowLeagueDetails(leagueType, leagueLevel);
        }

        private void OnLoadMyPositionRequested(LeagueType leagueType)
        {
            ViewModel.LoadMyLeague(leagueType);
        }

        #endregion

        private void UpdateWidgetVisibility()
        {
            // At most one sub-view is active, and both stay hidden while the current entity is not
            // loaded.
            _leagueSystem.gameObject.SetActive(ViewModel.CurrentTabMode == LeagueTabMode.System && ViewModel.CurrentEntityLoaded);
            _leagueDetails.gameObject.SetActive(ViewModel.CurrentTabMode == LeagueTabMode.Details && ViewModel.CurrentEntityLoaded);
        }

        private void CreateRenderPool()
        {
            // A fresh pool object is instantiated on every activation and destroyed on
            // deactivation.
            var newPool = Instantiate(_renderPoolPrefab);
            _renderPool = newPool.GetComponent<LeagueRenderObjectsPool>();
            _leagueSystem.SetRenderPool(_renderPool);
            _leagueDetails.SetRenderPool(_renderPool);
        }

        private void Update()
        {
            // Runs once per activation: it sets both toggles to the current league type, then
            // opens the toggle callbacks.
            if (!_tabButtonsUpdated)
            {
                _playersToggle.Set(ViewModel.CurrentLeagueType == LeagueType.Players, true);
                _corporationsToggle.Set(ViewModel.CurrentLeagueType == LeagueType.Corporations, true);

                _tabButtonsUpdated = true;
            }
        }
    }
}
