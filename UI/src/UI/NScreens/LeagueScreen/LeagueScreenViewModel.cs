/*
 * Holds the league screen's state. The screen has a users side and a corporations side, each with
 * its own tab mode and selected league level, and CurrentLeagueType chooses which side the
 * Current* properties read. A LeagueEntityProvider, created on activation, fetches the player's
 * own league user or corporation. Its callbacks set that side's level and raise the matching
 * loaded event. Views listen to the events and read the properties back, because the events carry
 * no data.
 */
using System;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using UI.NScreens.LeaguesSystem;
using UI.NScreens.LeagueScreen.Model;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueScreenViewModel : ViewModelBase<LeagueScreenParameters>
    {
        private LeagueEntityProvider _entityProvider;

        public event Action ScreenModeChanged = () => { };
        public event Action MyUsersLeagueLoaded = () => { };
        public event Action MyCorpsLeagueLoaded = () => { };
        public event Action LoadingStarted = () => { };

        public LeagueType CurrentLeagueType { get; private set; }
        public LeagueTabMode UsersTabMode { get; private set; }
        public LeagueTabMode CorpsTabMode { get; private set; }

        public LeagueLevel SelectedUsersLevel { get; private set; }
        public LeagueLevel SelectedCorpsLevel { get; private set; }

        public LeagueUser MyLeagueUser
        {
            get { return _entityProvider.User; }
        }

        public LeagueCorporation MyLeagueCorp
        {
            get { return _entityProvider.Corporation; }
        }

        public bool CurrentEntityLoaded
        {
            get { return CurrentLeagueType == LeagueType.Users ? _entityProvider.UserLoaded : _entityProvider.CorporationLoaded; }
        }

        public LeagueTabMode CurrentTabMode
        {
            get { return CurrentLeagueType == LeagueType.Users ? UsersTabMode : CorpsTabMode; }
        }

        /// <summary>
        /// A positive LeagueId is cast to a league level; zero, a negative id or no loaded user
        /// gives null.
        /// </summary>
        public LeagueLevel? MyUsersLevel
        {
            get
            {
                var isChampion = MyLeagueUser != null && MyLeagueUser.LeagueId > 0;
                return isChampion ? (LeagueLevel) MyLeagueUser.LeagueId : null;
            }
        }

        public LeagueLevel? MyCorpsLevel
        {
            get
            {
                var isChampion = MyLeagueCorp != null && MyLeagueCorp.LeagueId > 0;
                return isChampion ? (LeagueLevel) MyLeagueCorp.LeagueId : null;
            }
        }

        /// <summary>
        /// Needs OnActivated to have run first, because the provider is created there. For
        /// corporations, when the player is in no corporation, the provider answers at once, so
        /// MyCorpsLeagueLoaded is raised before LoadingStarted.
        /// </summary>
        public void LoadMyLeague(LeagueType type)
        {
            if (type == LeagueType.Users)
            {
                _entityProvider.LoadUser(OnUserLoaded);
            }
            else
            {
                _entityProvider.LoadCorporation(OnCorporationLoaded);
            }

            LoadingStarted();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            _entityProvider = new LeagueEntityProvider();
            CurrentLeagueType = ViewParams.InitialLeagueType;
        }

        /// <summary>
        /// Disposing the provider drops its callbacks, so a server reply that arrives after
        /// deactivation raises no events here.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            _entityProvider.Dispose();
        }

        public void SwitchLeagueType(LeagueType leagueType)
        {
            CurrentLeagueType = leagueType;
            ScreenModeChanged();
        }

        /// <summary>
        /// Updates only the given side, even when it is not the current type, and still raises
        /// ScreenModeChanged.
        /// </summary>
        public void ShowLeagueDetails(LeagueType leagueType, LeagueLevel leagueLevel)
        {
            if (leagueType == LeagueType.Users)
            {
                UsersTabMode = LeagueTabMode.Details;
                SelectedUsersLevel = leagueLevel;
            }
            else
            {
                CorpsTabMode = LeagueTabMode.Details;
                SelectedCorpsLevel = leagueLevel;
            }

            ScreenModeChanged();
        }

        public void SetCurrentTabMode(LeagueTabMode mode)
        {
            if (CurrentLeagueType == LeagueType.Users)
            {
                UsersTabMode = mode;
            }
            else
            {
                CorpsTabMode = mode;
            }

            ScreenModeChanged();
        }

        private void OnUserLoaded(LeagueUser currentUser)
        {
            UsersTabMode = currentUser != null ? LeagueTabMode.Details : LeagueTabMode.Details;
            // Falls back to Diamond when the player has no positive league id or the reply was
            // null.
            SelectedUsersLevel = MyUsersLevel ?? LeagueLevel.Diamond;
            MyUsersLeagueLoaded();
        }

        private void OnCorporationLoaded(LeagueCorporation currentCorporation)
        {
            CorpsTabMode = currentCorporation != null ? LeagueTabMode.Details : LeagueTabMode.Details;
            // Same fallback for the corporation side, including when the player is in no
            // corporation and the reply is null.
            SelectedCorpsLevel = MyCorpsLevel ?? LeagueLevel.Diamond;
            MyCorpsLeagueLoaded();
        }
    }
}
