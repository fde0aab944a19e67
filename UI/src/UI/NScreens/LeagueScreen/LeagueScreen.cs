/*
 * Navigation screen for leagues that forwards hide start and league updates to its view, cast to
 * LeagueScreenView.
 */
namespace UI.NScreens.LeagueScreen
{
    using QUATELOR.Screens;

    using Model;
    using QUATELOR.Navigation;

    public class LeagueScreen : QUATELORScreenMVVM<LeagueScreenParameters>, IFunctionOwner, IScreenRouteOwner, ILeagueNotificationHandler
    {
        public override ScreenType ScreenType { get { return ScreenType.League; } }

        protected override void ScreenHideStarted()
        {
            base.ScreenHideStarted();
            ((LeagueScreenView)ScreenView).OnHideStarted();
        }

        /// <summary>
        /// Lets outside callers reload the player's own league of the given type through the view
        /// and its view model.
        /// </summary>
        public void UpdateLeague(LeagueType leagueType)
        {
            ((LeagueScreenView)ScreenView).UpdateLeague(leagueType);
        }
    }
}
