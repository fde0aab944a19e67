/*
 * Holds the league data for both league types and exposes whichever one CurrentLeagueType selects.
 * SetupUser and SetupCorporation store a level and the viewer's entity, and look up that level's
 * league parameters through LeagueHelper. SwitchMode changes the selected type and raises
 * ScreenUpdated so the view redraws. OnDeactivated clears the leagues and entities, so setup must
 * run again after reactivation.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using System;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.ShipyardScreen.States;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueDetailsViewModel : ViewModelBase<ViewParams<LeagueType>>
    {
        public event Action<bool> ScreenUpdated = instant => { };

        public LeagueUser MyLeagueUser { get; private set; }
        public LeagueCorporation MyLeagueCorp { get; private set; }

        public LeagueParam UsersLeague { get; private set; }
        public LeagueParam CorporationsLeague { get; private set; }

        /// <summary>
        /// This keeps the enum's default value until SwitchMode is first called.
        /// </summary>
        public LeagueType CurrentLeagueType { get; private set; }

        public LeagueLevel UsersLevel { get; private set; }
        public LeagueLevel CorpsLevel { get; private set; }

        public LeagueEntity CurrentEntity => (CurrentLeagueType == LeagueType.Players)
            ? MyLeagueUser
            : MyLeagueCorp;
        
        public LeagueParam CurrentLeague => (CurrentLeagueType == LeagueType.Players)
            ? UsersLeague : CorporationsLeague;

        /// <summary>
        /// This is true only when the viewer's entity of the current type belongs to the league
        /// being shown. For example, with LeagueId 3 and CurrentLeague.Id 3 it is true. With Id 4
        /// it is false, and the view asks for the viewer's league to be loaded instead.
        /// </summary>
        public bool UserInCurrentLeague => CurrentEntity != null && CurrentLeague != null && CurrentEntity.LeagueId == CurrentLeague.Id;

        /// <summary>
        /// Depends only on the current type. A user with no corporation is "in a league" on the
        /// players tab but not on the corporations tab.
        /// </summary>
        public bool UserInLeague => CurrentEntity != null;

        public void SetupUser(LeagueLevel usersLevel, LeagueUser myLeagueUser)
        {
            UsersLevel = usersLevel;
            UsersLeague = LeagueHelper.GetLeagueParams(LeagueType.Players, UsersLevel);
            MyLeagueUser = myLeagueUser;
        }
        
        public void SetupCorporation(LeagueLevel corpsLevel, LeagueCorporation myLeagueCorp)
        {
            CorpsLevel = corpsLevel;
            CorporationsLeague = LeagueHelper.GetLeagueParams(LeagueType.Corporations, CorpsLevel);
            MyLeagueCorp = myLeagueCorp;
        }

        public void SwitchMode(LeagueType leagueType)
        {
            CurrentLeagueType = leagueType;
            // The redraw is always requested with instant set to false, so a switch can animate.
            ScreenUpdated(false);
        }
        
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            // The levels and CurrentLeagueType are kept, but everything derived from them is
            // cleared.
            UsersLeague = null;
            CorporationsLeague = null;
            MyLeagueUser = null;
            MyLeagueCorp = null;
        }
    }
}
