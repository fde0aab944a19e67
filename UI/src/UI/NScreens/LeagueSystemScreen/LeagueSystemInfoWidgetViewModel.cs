/*
 * Builds the texts for the league system info widget from a league type and an optional level. The
 * header is a localized title, upper-cased and split into two label lines. The description and
 * power texts depend on the level. Nothing is shown if the league is not loaded. With no level,
 * the texts give Bronze's minimum power as the entry requirement. Diamond gets a top-league text.
 * Any other level gets the next level's minimum power.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters;
using UI.Helpers;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.LeagueSystemScreen
{
    public class LeagueSystemInfoWidgetViewModel : ViewModelBase
    {
        private const string MinLeagueKey = "leaguessystem_screen_min_power";
        private const string NextLeagueKey = "leaguessystem_screen_description";
        private const string TopLeagueKey = "leaguessystem_screen_top_league";
        
        public string DescriptionText { get; private set; }
        public string PowerText { get; private set; }
        public string TopLeaguesLabelText { get; private set; }
        public string BottomLeaguesLabelText { get; private set; }

        public void Setup(LeagueType leagueType, LeagueLevel? leagueLevel, bool leagueLoaded)
        {
            UpdateHeader(leagueType);
            UpdateDescription(leagueType, leagueLevel, leagueLoaded);
        }

        private void UpdateHeader(LeagueType leagueType)
        {
            var headerKey = leagueType == LeagueType.Players 
                ? "leaguessystem_screen_header_players" 
                : "leaguessystem_screen_header_corporations";
            var headerString = NLocaleSystem.GetString(headerKey).ToUpperInvariant();
            // Only the first two space-separated words are used. "AB CD EF" gives "AB" on top and
            // "CD" below, and "EF" is dropped. A single word leaves the bottom line empty.
            var splitString = headerString.Split(' ');
            TopLeaguesLabelText = splitString[0];
            BottomLeaguesLabelText = splitString.Length > 1 ? splitString[1] : string.Empty;
        }

        private void UpdateDescription(LeagueType leagueType, LeagueLevel? leagueLevel, bool leagueLoaded)
        {
            // Both texts become null so the widget hides the description and the power block.
            if (!leagueLoaded)
            {
                PowerText = null;
                DescriptionText = null;
                return;
            }

            // Having no level means the entity is not in any league yet, so the entry requirement
            // shown is the lowest league's minimum power.
            if (!leagueLevel.HasValue)
            {
                var leagueParams = LeagueHelper.GetLeagueParams(leagueType, LeagueLevel.Bronze);
                DescriptionText = NLocaleSystem.GetString(MinLeagueKey);
                PowerText = CommonUIHelpers.PowerValueFormat(leagueParams.MinPower);
            }
            else if (leagueLevel.Value == LeagueLevel.Diamond)
            {
                DescriptionText = string.Format(NLocaleSystem.GetString(TopLeagueKey));
                PowerText = null;
            }
            else
            {
                // The next league is taken as the enum value plus one. For example, a level with
                // value 2 shows the minimum power of the level with value 3.
                var nextLeagueLevel = (int)leagueLevel.Value + 1;
                var leagueParams = LeagueHelper.GetLeagueParams(leagueType, (LeagueLevel)nextLeagueLevel);
                DescriptionText = NLocaleSystem.GetString(NextLeagueKey);
                PowerText = CommonUIHelpers.PowerValueFormat(leagueParams.MinPower);
            }
        }
    }
}
