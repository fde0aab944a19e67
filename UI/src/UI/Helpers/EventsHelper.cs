using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Resources.Atlases;
using QUATELOR.Common;
using QUATELOR.Common.Helpers.NConstants;
using static QUATELOR.Common.Helpers.NFormatHelperEnums;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.UserLogic.DailyEvents;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens;
using UI.NScreens.NBuildingScreen;
using Client.Wrappers;

namespace UI.Helpers
{
	/// <summary>
	/// Helper for events
	/// </summary>
	public static class EventsHelper
	{
        /// <summary>
        /// Read on every access, so the helpers always see the current store held by
        /// GameClient.Instance.
        /// </summary>
        private static ClientEventsStore EventsStore { get { return GameClient.Instance.EventsStore; } }

		/// <summary>
		/// Check if event of given type is already available
		/// </summary>
		/// <param name="eventType">Event type</param>
		public static bool IsEventAvailable(EventType eventType)
		{
		    return EventsStore.CurrentEvents.Any(e => e.Params.Type == eventType);
		}

        /// <summary>
        /// Returns all currently available events of given type
        /// </summary>
        /// <param name="eventType">Event type</param>
        public static IEnumerable<ClientEventsStore.EventModelSource> GetAvailableEventsOfType(EventType eventType)
        {
            return EventsStore.CurrentEvents.Where(e => e.Params.Type == eventType);
        }

        /// <summary>
        /// Generate special benefit structure for entity screen. We cannot have it in structure itself because events have client dependencies.
        /// </summary>
        /// <param name="entity">Entity to generage benefit for (supported only buildings and techs)</param>
        /// <returns>List of benefits or null if not aplicable</returns>
        public static List<SpecialBenefit> GetSpecialBenefitsForEntityScreen(GameParameters.PrerequisitesParams entity)
        {
            // The Where query is lazy and never null, so the null check below never fires. An
            // empty query gives an empty list, not null.
            var eventModels = GetAvailableEventsOfType(EventType.Constructing);
            if (eventModels == null)
            {
                return null;
            }

            // Only buildings and technologies get benefits; every other entity class returns null.
            if (entity.Class != GameParameters.EntityParams.EntityType.Building && entity.Class != GameParameters.EntityParams.EntityType.Technology)
            {
                return null;
            }

            var result = new List<SpecialBenefit>();

            foreach (var eventModel in eventModels)
            {
                // One benefit row is added per active constructing event, and the title template
                // depends on whether the event is corporate.
                var templateKey = eventModel.IsCorporate ? "events_benefittitle_corporate" : "events_benefittitle_personal";
                var benefitTitle = NLocaleSystem.GetString(templateKey, eventModel.GetTitle());
                // The value depends only on the entity's resources, so every row shows the same
                // number.
                var benefitValue = entity.Class == GameParameters.EntityParams.EntityType.Building ? DailyEventCalculator.ForBuilding(entity.Resources) : DailyEventCalculator.ForTechUpgrade(entity.Resources);
                var benefit = new SpecialBenefit(benefitTitle, NColoursHelper.Colour(ColourCode.TextBlue), ValueFormatHelper.ApplyFormatLong(benefitValue, ValueFormatLong.Default), NColoursHelper.Colour(ColourCode.TextGreen), new IconAndAtlas("common_icon_tournament_point_s", AtlasProvider.Atlases.UIAtlas));
                result.Add(benefit);
            }

            return result;
        }

	    /// <summary>
	    /// Extension method that returns 0 when no unit production event is running. Otherwise
	    /// points are computed on the resources of all count units together.
	    /// </summary>
	    public static long GetProductionEventPoints(this GameParameters.UnitParams unitParams, int count)
	    {
            var eventModels = GetAvailableEventsOfType(EventType.UnitsProduction);
            if (eventModels == null || !eventModels.Any())
            {
                return 0;
            }

            return DailyEventCalculator.ForUnitProduction(unitParams.Resources * count);
        }

        /// <summary>
        /// Returns 0 when no repair event is running.
        /// </summary>
        public static long GetRepairEventPoints(Resources spentResources)
        {
            var eventModels = GetAvailableEventsOfType(EventType.UnitsRepair);
            if (eventModels == null || !eventModels.Any())
            {
                return 0;
            }

            return DailyEventCalculator.ForUnitRepair(spentResources);
        }

        #region Getters for event data

        public static string GetTitle(this ClientEventsStore.EventModelSource eventModelSource)
        {
            var type = eventModelSource.Params.Type;

            // The key uses the enum name as it is, without lower-casing, unlike the milestone key
            // below.
            return NLocaleSystem.GetString(String.Format("events_type_{0}_title", type));
        }

        /// <summary>
        /// Gets the summary milestone goal.
        /// </summary>
        /// <param name="eventParams">The event parameters for summary milestone goal (accross all events).</param>
        /// <returns>Localized milestone goal</returns>
        public static string GetSummaryMilestoneGoal(EventParams eventParams)
        {
            var type = eventParams.Type;

            // Falls back to the default goal string when no type-specific key exists.
            string key = string.Format("events_type_{0}_milestonegoal", type.ToString().ToLower());
            bool hasKey = NLocaleSystem.HasString(key);
            return hasKey ? NLocaleSystem.GetString(key) : NLocaleSystem.GetString("events_type_default_milestonegoal");
        }

        #endregion
    }
}
