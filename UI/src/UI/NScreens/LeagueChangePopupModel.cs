/*
 * Holds the popup parameters for a league change: the league type, the previous and new level,
 * whether to animate the step between them, and the chests to award. One constructor reads a
 * LeagueChangedReport and the other takes the values directly. Both register the LeagueChange
 * notification type and priority, and both end by building ChestInfos. Only the direct constructor
 * sets AnimateTransition, so a model built from a report leaves it false.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Popups;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports.Leagues;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeagueScreen;
using SA.Shared.Logic.Modules.UserLogic.Items;

namespace UI.NScreens
{
    public class LeagueChangePopupModel : PopupParamsBase
    {
        public LeagueType LeagueType { get; private set; }
        public LeagueLevel? PrevLevel { get; private set; }
        public LeagueLevel NewLevel { get; private set; }
        public bool AnimateTransition { get; private set; }

        public List<CustomChestItemInfo> ChestInfos { get; private set; }

        public LeagueChangePopupModel(LeagueChangedReport report) :
            base(
                UIPopupSystem.PopupNotificationType.LeagueChange,
                UIPopupSystem.PopupPriority.LeagueChange)
        {
            ParseReport(report);
        }

        public LeagueChangePopupModel(LeagueType leagueType, LeagueLevel? prevLevel, LeagueLevel newLevel) :
            base(
                UIPopupSystem.PopupNotificationType.LeagueChange,
                UIPopupSystem.PopupPriority.LeagueChange)
        {
            LeagueType = leagueType;
            PrevLevel = prevLevel;
            NewLevel = newLevel;

            // A transition is animated only for a single step up from a previous level above zero:
            // 2 to 3 animates, 2 to 4 does not. A missing previous level is read as Blue.
            int prev = (int)(prevLevel ?? LeagueLevel.Blue);
            int next = (int)newLevel;
            AnimateTransition = prev > 0 && next - prev == 1;

            ParseChests();
        }

        private void ParseReport(LeagueChangedReport report)
        {
            // A report of any other type leaves LeagueType at its default.
            if(report is UserLeagueChangedReport)
            {
                LeagueType = LeagueType.Players;
            }
            else if(report is CorporationLeagueChangedReport)
            {
                LeagueType = LeagueType.Corporations;
            }

            // A previous league id of zero or less means there was no previous league.
            PrevLevel = report.PreviousLeagueId > 0 ? (LeagueLevel)report.PreviousLeagueId : null;
            NewLevel = (LeagueLevel)report.NewLeagueId;

            ParseChests();
        }

        private void ParseChests()
        {
            ChestInfos = new List<CustomChestItemInfo>();
            int previousLeagueId = (int)(PrevLevel ?? LeagueLevel.Blue);
            int newLeagueId = (int)NewLevel;

            // Covers every league above the previous one, up to and including the new one: from 2
            // to 4 it checks leagues 3 and 4. If the new level is not above the previous one, no
            // chests are added.
            for(int i = previousLeagueId; i < newLeagueId; i++)
            {
                int leagueId = i + 1;
                InventoryModule module = GameClient.Instance.User.Inventory;

                // Player and corporation leagues keep separate lists of rewards already gained,
                // and any league found in the matching list is skipped, so its chest is not
                // offered again.
                bool isRewardAlreadyGained = LeagueType == LeagueType.Players
                    ? module.GainedLeagueRewards.Contains(leagueId)
                    : module.GainedCorpLeagueRewards.Contains(leagueId);

                if(isRewardAlreadyGained)
                {
                    continue;
                }
                LeagueLevel currentLevel = (LeagueLevel)leagueId;

                CustomChestItemInfo chest = LeagueHelper.GetLeagueChestInfo(LeagueType, currentLevel);

                ChestInfos.Add(chest);
            }
        }
    }
}
