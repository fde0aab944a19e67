/*
 * Parameters for opening the league screen: the initial tab's league type, which the parameterless
 * constructor sets to Players, and optional user and corporation league levels.
 */
namespace UI.NScreens.LeagueScreen
{
    using Model;
    using QUATELOR.Screens;

    public class LeagueScreenParameters : AbstractScreenParameters
    {
        public LeagueType InitialLeagueType { get; set; }
        public LeagueLevel? UsersLeague { get; set; }
        public LeagueLevel? CorpsLeague { get; set; }

        public LeagueScreenParameters()
        {
            InitialLeagueType = LeagueType.Players;
        }

        /// <summary>
        /// The league levels stay null here; only the three-argument constructor sets them.
        /// </summary>
        public LeagueScreenParameters(LeagueType initialLeagueType)
        {
            InitialLeagueType = initialLeagueType;
        }
        
        public LeagueScreenParameters(LeagueType initialLeagueType, LeagueLevel? usersLeague, LeagueLevel? corpsLeague)
        {
            InitialLeagueType = initialLeagueType;
            UsersLeague = usersLeague;
            CorpsLeague = corpsLeague;
        }

        /// <summary>
        /// Every comparison reports equal, so any two parameter sets count as the same whatever
        /// their contents.
        /// </summary>
        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            return ScreenParametersCompareResult.I_AM_EQUAL;
        }
    }
}
