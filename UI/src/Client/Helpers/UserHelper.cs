/*
 * Answers UI questions about the current user: aggressor status and its remaining cooldown, the
 * score tier for a power value, spying affordability and the latest espionage report on a galaxy
 * entity. Most members read GameClient.Instance.User and the game-parameter singletons directly,
 * so they need a loaded user. The aggressor checks can open a blocking popup as a side effect, so
 * callers get both a bool and the shown message. The technology helpers add up research power over
 * levels and split techs into military and civil lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.SocialNetworks;
using QUATELOR;
using QUATELOR.Localization;
using SA.Common.SharedProviders;
using SA.Shared.Client;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens;

namespace Client.Helpers
{
    public static class UserHelper
    {
        private const string EspionageLocaleKey = "mapobjectpopup_spy";

        public static bool IsAggressor
        {
            // Returns false, not throwing, when the client or user is not loaded yet.
            get { return GameClient.Instance != null && GameClient.Instance.User != null && GameClient.Instance.User.IsAggressor; }
        }

        public static double AggressorTimeLeft
        {
            get
            {
                // Cooldown ends a fixed GameParams interval after the last aggressive action, and
                // the result goes negative once that moment has passed.
                DateTime cooldownEndDtae = GameClient.Instance.User.LastAggressiveActionTime + GameParams.Instance.AggressorStatusCooldown;
                return (cooldownEndDtae - SharedTime.Instance.Now).TotalSeconds;
            }
        }

        public static UserScoreRangs GetRang(long power)
        {
            // Tiers match only when power lies strictly between MinValue and MaxValue.
            return ClientGameParams.Instance.UserScoreRangsList.FirstOrDefault(z => z.MinValue < power && z.MaxValue > power).Rangs;
        }

        public static UserScoreRangs GetRang()
        {
            var user = GameClient.Instance?.User;

            if (user == null)
            {
                // With no user loaded, the enum's default value is returned instead of looking up
                // a tier.
                return default(UserScoreRangs);
            }

            return GetRang(user.Power);
        }

        public static bool CheckAggressorStatus()
        {
            if (IsAggressor)
            {
                // The popup is shown every time the user is an aggressor, so each blocked action
                // informs the user.
                ShowAggressorPopup();
            }

            return IsAggressor;
        }

        public static bool UsageBlockedByAggression(ItemParams.ItemType itemType, BoostTypes boostType)
        {
            // Only the aggressor-alert deactivation blocker and colonization items are blocked;
            // any other item is allowed without a check or popup.
            bool isAlertUnblocker = itemType == ItemParams.ItemType.Blocker && boostType == BoostTypes.AggressorAlertDeactivation;
            bool isColonizator = itemType == ItemParams.ItemType.Colonization;

            if (isAlertUnblocker || isColonizator)
            {
                return CheckAggressorStatus();
            }

            return false;
        }

        public static void ShowAggressorPopup()
        {
            string bodyMessage = string.Format(NLocaleSystem.GetString("agressor_action_blocked"));
            MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(bodyMessage);
        }

        public static bool IsEnoughResourcesToSpy(PlanetId targetId)
        {
            // The cost depends on the target, and it is compared against the resources of the
            // user's current planet.
            Resources resourcesForSpy = GameClient.Instance.User.Flights.GetEspionageCost(targetId);
            var planet = GameClient.Instance.User.Planets.Planet;
            bool enough = !planet.Resources.IsLess(resourcesForSpy, true);

            return enough;
        }

        public static void BuyResourcesForEspionage(PlanetId targetId)
        {
            Resources resourcesForSpy = GameClient.Instance.User.Flights.GetEspionageCost(targetId);
            // The empty target with type None tells the resources screen that the purchase is for
            // no specific entity.
            var itemTarget = new ItemTarget { Id = string.Empty, TargetType = EntityParams.EntityType.None };
            var param = new UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreenParameters(resourcesForSpy, NLocaleSystem.GetString(EspionageLocaleKey), string.Empty, itemTarget, null);
            QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.ResourcesContext, param);
        }

        public static Report GetLastReport(GalaxyEntity entity)
        {
            // Reports are first narrowed to espionage reports whose defender is this entity.
            var reports = GameClient.Instance.ReportStore.Reports.OfType<EspionageReport>().Where(z => z.GetDefenderInfo().Id == entity.Id);

            var espionageReport = reports.Where(z => z.OpponentParticipant.ReportEntityId == entity.ReportEntityId)
                .OrderByDescending(z => z.TimeCreatedUTC).FirstOrDefault();

            return espionageReport;
        }

        public static float GetTechnologyPower(TechnologyInfo techInfo)
        {
            float researchSum = 0;

            // Power sums the research cost of every level from 1 up to the current one, so level 3
            // adds levels 1, 2 and 3 and level 0 gives 0.
            for (int lvl = 1; lvl <= techInfo.Level; lvl++)
            {
                var resources = GameParams.Instance.GetTechnology(techInfo.Id, lvl).Resources;
                researchSum += PowerHelper.TechResourcesToPower(resources);
            }

            return researchSum;
        }

        public static void SplitTechs(IEnumerable<TechnologyInfo> techs, List<TechnologyInfo> combatTechs, List<TechnologyInfo> civilTechs)
        {
            foreach (var t in techs)
            {
                // The category is read from the params at the tech's current level, so a tech with
                // no params at that level can't be sorted.
                var tech = GameParams.Instance.GetTechnology(t.Id, t.Level);

                if (tech.Category == TechnologyParams.CategoryType.Military)
                {
                    combatTechs.Add(t);
                }
                else
                {
                    // Anything not Military counts as civil. Both lists only get items appended,
                    // so callers pass empty lists to get a clean split.
                    civilTechs.Add(t);
                }
                
            }
        }
    }
}
