/*
 * Describes a league level itself as a reward entry. Its title and description come from
 * localisation keys built from the lowercased level name, and its icon comes from a fixed frame
 * sprite per level. For example, Gold gives the key "leaguereward_gold_frame_title" and the sprite
 * "common_panel_rangGold_Frame".
 */
using Core;
using QUATELOR.Localization;
using System.Collections.Generic;
using UI.Helpers;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueRewardSubScreen.Model
{
    public class LeagueLevelRewardInfo : LeagueRewardInfo
    {
        /// <summary>
        /// Indexed directly, so a level without an entry here makes the constructor throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<LeagueLevel, string> LevelFrameSprites = new Dictionary<LeagueLevel, string>()
        {
            { LeagueLevel.Blue,         "common_panel_rangBlue_Frame" },
            { LeagueLevel.Bronze,       "common_panel_rangBronze_Frame" },
            { LeagueLevel.Silver,       "common_panel_rangSilver_Frame" },
            { LeagueLevel.Gold,         "common_panel_rangGold_Frame" },
            { LeagueLevel.Platinum,     "common_panel_rangPlatinum_Frame" },
            { LeagueLevel.Diamond,      "common_panel_rangDiamond_Frame" }
        };

        private const string LevelFrameTitleKey = "leaguereward_{0}_frame_title";
        private const string LevelFrameDescriptionKey = "leaguereward_{0}_frame_description";

        public LeagueLevelRewardInfo(LeagueLevel leagueLevel)
        {
            IsLevel = true;
            Title = NLocaleSystem.GetString(string.Format(LevelFrameTitleKey, leagueLevel.ToString().ToLower()));
            Description = NLocaleSystem.GetString(string.Format(LevelFrameDescriptionKey, leagueLevel.ToString().ToLower()));
            // Level rewards have no bottom text.
            BottomString = string.Empty;
            IconAtlas = MainApplication.Instance.AtlasProvider.UIAtlas;
            IconSpriteName = LevelFrameSprites[leagueLevel];
            // Every level reward uses the Uncommon grade background, whatever the league level.
            BackgroundSpriteName = CommonUIHelpers.GetItemGradeBackground(SA.Shared.Logic.Parameters.GameParameters.ItemGrade.Uncommon);
        }
    }
}
