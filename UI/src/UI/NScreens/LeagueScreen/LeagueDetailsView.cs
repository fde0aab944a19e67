/*
 * Shows one league's details and its top list, switching between the players and corporations
 * lists. Callers first pass data through SetupUser, SetupCorporation and SetRenderPool, then call
 * SwitchLeagueType. The view model raises ScreenUpdated, and UpdateScreen then hides the old list,
 * shows the matching one and refreshes the info widget. If the viewer is in a league but not the
 * one shown, the find-my-position button raises LoadMyPosition. The caller must load that data
 * itself.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeagueScreen.Widgets;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueDetailsView : ViewBase<LeagueDetailsViewModel, ViewParams<LeagueType>>
    {
        [SerializeField]
        private LeagueInfoWidget _leagueInfo = null;
        [SerializeField]
        private FindMyPositionButton _positionButton = null;

        [SerializeField]
        private LeagueEntityList _playersTopList = null;
        [SerializeField]
        private LeagueEntityList _corporationsTopList = null;

        [SerializeField]
        private LeagueDetailsViewStateController _viewStateController = null;

        public event Action<LeagueType> LoadMyPosition = league => { };

        private LeagueEntityList _currentList = null;

        private LeagueRenderObjectsPool _renderPool;

        /// <summary>
        /// Stores the data in the view model first, because the list parameters are read back from
        /// the view model's properties.
        /// </summary>
        public void SetupUser(LeagueLevel usersLevelToShow, LeagueUser myLeagueUser)
        {
            ViewModel.SetupUser(usersLevelToShow, myLeagueUser);
            _playersTopList.Setup(new LeagueEntityListParams(LeagueType.Players, ViewModel.UsersLevel, ViewModel.MyLeagueUser));
        }
        
        public void SetupCorporation(LeagueLevel corpsLevelToShow, LeagueCorporation myLeagueCorp)
        {
            ViewModel.SetupCorporation(corpsLevelToShow, myLeagueCorp);
            _corporationsTopList.Setup(new LeagueEntityListParams(LeagueType.Corporations, ViewModel.CorpsLevel, ViewModel.MyLeagueCorp));
        }

        /// <summary>
        /// The pool is only passed on to the league info widget in UpdateLeagueInfoWidget, so set
        /// it before the first screen update.
        /// </summary>
        public void SetRenderPool(LeagueRenderObjectsPool renderPool)
        {
            _renderPool = renderPool;
        }

        /// <summary>
        /// This is the only path that triggers a redraw. The view model raises
        /// ScreenUpdated(false), which reaches UpdateScreen while the view is subscribed.
        /// </summary>
        public void SwitchLeagueType(LeagueType leagueType)
        {
            ViewModel.SwitchMode(leagueType);
        }

        /// <summary>
        /// _currentList is null until UpdateScreen has run once, so this must not be called before
        /// the first league type switch.
        /// </summary>
        public void ScrollToTop()
        {
            _currentList.ShowTop(false);
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);
            _playersTopList.Deactivate(false);
            _corporationsTopList.Deactivate(false);
            _leagueInfo.Deactivate(false);
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            _positionButton.Clicked += OnFindMyPositionClicked;
            ViewModel.ScreenUpdated += UpdateScreen;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _positionButton.Clicked -= OnFindMyPositionClicked;
            ViewModel.ScreenUpdated -= UpdateScreen;
        }

        /// <summary>
        /// Runs for each league type switch, even if the type is unchanged.
        /// </summary>
        private void UpdateScreen(bool instant)
        {
            _positionButton.Setup(ViewModel.CurrentLeagueType);
            // Resets the scroll-to-top button when the lists change. Update then sets it again
            // every frame from whichever list is active.
            _viewStateController.ToggleScrollToTopButton(false, true);
            
            // Null on the first update, when no list has been shown yet.
            if (_currentList != null)
            {
                _currentList.Hide();
            }

            _viewStateController.ToggleRatingLists(ViewModel.CurrentLeagueType, instant);
            _currentList = (ViewModel.CurrentLeagueType == LeagueType.Players)
                ? _playersTopList
                : _corporationsTopList;
            _currentList.Show();
            UpdateLeagueInfoWidget(instant);
        }

        private void UpdateLeagueInfoWidget(bool instant)
        {
            // The button is hidden when the viewer has no entity of the current type.
            // OnFindMyPositionClicked checks the same condition in case it is clicked anyway.
            _positionButton.gameObject.SetActive(ViewModel.UserInLeague);
            _leagueInfo.Setup(ViewModel.CurrentLeague, ViewModel.CurrentLeagueType, _renderPool, ViewModel.UserInCurrentLeague);
            _leagueInfo.Show();
            // The info panel is toggled off when the selected type has no league parameters, for
            // example after the view model is deactivated.
            _viewStateController.ToggleLeagueInfo(ViewModel.CurrentLeague != null, instant);
        }

        private void OnFindMyPositionClicked()
        {
            if (!ViewModel.UserInLeague)
            {
                return;
            }
            
            // If the viewer's league is the one on screen, the list can scroll to their row
            // itself. Otherwise the caller must load the viewer's own league for this type.
            if (ViewModel.UserInCurrentLeague)
            {
                _currentList.ShowMyPosition();
            }
            else
            {
                LoadMyPosition(ViewModel.CurrentLeagueType);
            }
        }
        
        /// <summary>
        /// The list's ShowTopButton state is polled every frame while the list is active. No change
        /// event is used.
        /// </summary>
        private void Update()
        {
            if (_currentList != null && _currentList.IsActive)
            {
                _viewStateController.ToggleScrollToTopButton(_currentList.ShowTopButton, false);
            }
        }
    }
}
