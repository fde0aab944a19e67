/*
 * Turns a league parameter into display data for the league info widget on activation. It derives
 * the level, the colors from LeagueSettings and localization keys. It also splits a localized
 * header into two label lines.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using UI.Helpers;
using UnityEngine;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueInfoViewModel : ViewModelBase<LeagueInfoWidgetParams>
    {
        private const string MyLeagueHeaderKey = "leaguescreen_your_league";
        private const string OtherLeagueHeaderKey = "leaguescreen_league_header";

        /// <summary>
        /// Computed once in OnActivated; values stay stale until the next activation.
        /// </summary>
        public LeagueLevel LeagueLevel { get; private set; }
        /// <summary>
        /// Zero-based: an Id of 1 gives LevelIndex 0.
        /// </summary>
        public int LevelIndex { get; private set; }
        public string LevelNameKey { get; private set; }
        public long RequiredPower { get; private set; }
        public Color LevelColor { get; private set; }
        public Color GradientColor { get; private set; }
        public Color FrameColor { get; private set; }
        /// <summary>
        /// Text color at half opacity, e.g. an opaque level color becomes alpha 0.5.
        /// </summary>
        public Color PowerColor
        {
            get
            {
                var color = LevelColor;
                color.a = 0.5f;
                return color;
            }
        }
        public string HeaderTextKey { get; private set; }
        public string TopLeaguesLabelText { get; private set; }
        public string BottomLeaguesLabelText { get; private set; }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Assumes LeagueLevel enum values equal the parameter's Id.
            LeagueLevel = (LeagueLevel)ViewParams.LeagueParam.Id;
            LevelIndex = ViewParams.LeagueParam.Id - 1;
            // Builds the key from the lowercase enum name, e.g. Gold gives
            // "leaguescreen_level_gold".
            LevelNameKey = $"leaguescreen_level_{LeagueLevel.ToString().ToLower()}";
            RequiredPower = ViewParams.LeagueParam.MinPower;

            // These lookups throw if LeagueSettings has no entry for the level.
            LevelColor = LeagueSettings.Colors.Text[LeagueLevel];
            GradientColor = LeagueSettings.Colors.BackgroundGradient[LeagueLevel];
            FrameColor = LeagueSettings.Colors.Frame[LeagueLevel];

            HeaderTextKey = ViewParams.IsMyLeague ? MyLeagueHeaderKey : OtherLeagueHeaderKey;
            
            var labelsKeyBase = ViewParams.LeagueType == LeagueType.Players
                ? "leaguessystem_screen_header_players"
                : "leaguessystem_screen_header_corporations";

            var headerStr = NLocaleSystem.GetString(labelsKeyBase).ToUpperInvariant();
            // Splits on single spaces. The first word goes to the top label and the second to the
            // bottom. Any further words are dropped, and a one-word string leaves the bottom label
            // empty.
            var headerNames = headerStr.Split(' ');
            TopLeaguesLabelText = headerNames[0];
            BottomLeaguesLabelText = headerNames.Length > 1 ? headerNames[1] : string.Empty;
        }
    }
}
