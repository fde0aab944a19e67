/*
 * Drives the visual states of the league details view. ToggleRatingLists shows either the players'
 * list and top block or the corporations' pair, then forces both top anchors to update.
 * ToggleScrollToTopButton and ToggleLeagueInfo switch named states on the widgets controller,
 * using a zero tween time when instant. The scroll-to-top state is cached, so repeated requests
 * for the same visibility do nothing.
 */
namespace UI.NScreens.LeagueScreen
{
    using UI.NScreens.LeagueScreen.Model;
    using DG.Tweening;
    using QUATELOR.Common.NAnimation.Animated;
    using UnityEngine;

    public class LeagueDetailsViewStateController : MonoBehaviour
    {
        [SerializeField]
        private ViewStateControllerLeagueRatings _listController;

        [SerializeField]
        private ViewStateControllerLeagueWidgets _widgetsController;

        [SerializeField]
        private ViewStateControllerLeagueTextures _texturesController;

        [SerializeField]
        private GameObject _usersList;

        [SerializeField]
        private GameObject _corporationsList;

        [SerializeField]
        private GameObject _usersTop;

        [SerializeField]
        private GameObject _corporationsTop;

        [SerializeField]
        private AnimatedAnchors _playerTopAnchor;

        [SerializeField]
        private AnimatedAnchors _corporationTopAnchor;

        [SerializeField]
        private float _widgetsEaseTime;

        [SerializeField]
        private float _ratingsEaseTime;

        [SerializeField]
        private Ease _easeType;

        /// <summary>
        /// Nullable so that the first call always applies: null equals neither true nor false.
        /// </summary>
        private bool? _currentScrollToTopState;

        #region Public API

        /// <summary>
        /// Players activates only the user objects and Corporations only the corporation objects.
        /// ForcedUpdate on both anchors refreshes their layout after the active set changes.
        /// </summary>
        public void ToggleRatingLists(LeagueType type, bool instant)
        {
            _usersList.SetActive(type == LeagueType.Players);
            _usersTop.SetActive(type == LeagueType.Players);

            _corporationsList.SetActive(type == LeagueType.Corporations);
            _corporationsTop.SetActive(type == LeagueType.Corporations);

            _playerTopAnchor.ForcedUpdate();
            _corporationTopAnchor.ForcedUpdate();
        }

        public void ToggleScrollToTopButton(bool visible, bool instant = false)
        {
            // Example: the first call with false compares false to null, which is unequal, so it
            // proceeds. A second call with false returns here without restarting the tween.
            if (visible == _currentScrollToTopState) return;

            _currentScrollToTopState = visible;

            var participantsState = visible ? VSM_Widgets.VSM_LeagueWidgets_ScrollToTop.Visible : VSM_Widgets.VSM_LeagueWidgets_ScrollToTop.Hidden;
            // Instant switches use a zero tween time; otherwise the configured widget ease time
            // applies.
            var widgetsTweenTime = instant ? 0 : _widgetsEaseTime;

            // The manager and state are passed as enum member names via ToString, so renaming
            // those members changes the strings the controller receives.
            _widgetsController.SwitchIntoState(VSM_Widgets.Managers.VSM_LeagueWidgets_ScrollToTop.ToString(), participantsState.ToString(), widgetsTweenTime, _easeType, false);
        }

        public void ToggleLeagueInfo(bool visible, bool instant)
        {
            // This toggle keeps no cached state, so every call switches the state again, even to
            // the same visibility.
            var widgetsTweenTime = instant ? 0 : _widgetsEaseTime;
            
            var leagueInfoState = visible ? VSM_Widgets.VSM_LeagueWidgets_LeagueInfo.Visible : VSM_Widgets.VSM_LeagueWidgets_LeagueInfo.Hidden;
            _widgetsController.SwitchIntoState(VSM_Widgets.Managers.VSM_LeagueWidgets_LeagueInfo.ToString(), leagueInfoState.ToString(), widgetsTweenTime, _easeType, false);
        }

        #endregion
    }
}
