/*
 * Filters game events down to those that matter for one building's UI, which Setup identifies by
 * id and specialization. Research events matter only for TechDeveloper buildings. Repair workshop
 * and warp slot queue events matter only for TWC buildings. Unit production events matter whenever
 * the unit's category is TWC, Battleship or Fighter. All of these raise
 * OnSpecializationTimelineStatusChanged. OnConstructionTimelineStatusChanged fires only when the
 * construction with the set id completes. Setup should be called before events arrive, because
 * until then the id is null and the specialization holds its default value.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Utilities;

namespace Client.Monitors
{
    public class BuildingEventsMonitor : GameEventsMonitor
    {
        /// <summary>
        /// Compared with Construction.Id when a building completes. It stays null until Setup runs.
        /// </summary>
        private string _buildingId;
        private BuildingParams.SpecializationType _specialization;
        public event System.Action OnSpecializationTimelineStatusChanged;
        public event System.Action OnConstructionTimelineStatusChanged;

        /// <summary>
        /// Setup can be called again to point the monitor at another building. Later events then
        /// use the new id and specialization.
        /// </summary>
        public void Setup(string buildingId, BuildingParams.SpecializationType specialization)
        {
            _buildingId = buildingId;
            _specialization = specialization;
        }

        protected override void ResearchStarted(Research research)
        {
            base.ResearchStarted(research);
            TechDeveloperTimelineStatusChange();
        }
        protected override void ResearchCompleted(User user, Research research)
        {
            base.ResearchCompleted(user, research);
            TechDeveloperTimelineStatusChange();
        }
        /// <summary>
        /// Raises the event once per batch, whatever the list holds, even when it is empty.
        /// </summary>
        protected override void ResearchApplied(User user, IList<Research> researches)
        {
            base.ResearchApplied(user, researches);
            // Update on each research timeline status change for simplicity
            TechDeveloperTimelineStatusChange();
        }

        protected override void UnitProductionStarted(UnitProduction unitProduction)
        {
            base.UnitProductionStarted(unitProduction);
            // Unit production does not check _specialization. A relevant unit category raises the
            // event for any building this monitor is set up for.
            if (HasRelevantTimelineStatusChanged(unitProduction))
            {
                OnSpecializationTimelineStatusChanged.SafeInvoke();
            }
        }

        protected override void UnitProductionCompleted(User user, UserPlanet userPlanet, UnitProduction unitProduction)
        {
            base.UnitProductionCompleted(user, userPlanet, unitProduction);
            if (HasRelevantTimelineStatusChanged(unitProduction))
            {
                OnSpecializationTimelineStatusChanged.SafeInvoke();
            }
        }

        protected override void UnitProductionApplied(User user, UserPlanet userPlanet,
            IList<UnitProduction> unitProductions)
        {
            base.UnitProductionApplied(user, userPlanet, unitProductions);
            // The loop stops at the first relevant production, so a batch raises the event at most
            // once. An empty batch raises nothing.
            bool hasRelevantTimelineStates = false;
            foreach (var unitProduction in unitProductions)
            {
                if (HasRelevantTimelineStatusChanged(unitProduction))
                {
                    hasRelevantTimelineStates = true;
                    break;
                }
            }

            if (hasRelevantTimelineStates)
            {
                OnSpecializationTimelineStatusChanged.SafeInvoke();
            }
        }

        protected override void TwcRepairWorkshopReviveStarted(User user, UnitRepair unitRepair)
        {
            base.TwcRepairWorkshopReviveStarted(user, unitRepair);
            // The workshop and slot queue handlers all route through TwcTimelineStatusChanged, so
            // they affect only TWC buildings.
            TwcTimelineStatusChanged();
        }

        protected override void TwcRepairWorkshopReviveCompleted(User user, UnitRepair unitRepair)
        {
            base.TwcRepairWorkshopReviveCompleted(user, unitRepair);
            TwcTimelineStatusChanged();
        }

        protected override void TwcRepairWorkshopReviveApplied(User user, IList<UnitRepair> unitRepairs)
        {
            base.TwcRepairWorkshopReviveApplied(user, unitRepairs);
            TwcTimelineStatusChanged();
        }

        protected override void TwcRepairWorkshopUnitsAdded(User user, IList<SA.Shared.Logic.Storable.UserLogic.UnitInfo> unitsAdded)
        {
            base.TwcRepairWorkshopUnitsAdded(user, unitsAdded);
            TwcTimelineStatusChanged();
        }

        protected override void TwcSlotQueueChanged(User user, List<WarpSlot> queue)
        {
            base.TwcSlotQueueChanged(user, queue);
            TwcTimelineStatusChanged();
        }

        protected override void BuildingCompleted(User user, UserPlanet userPlanet, Construction building)
        {
            base.BuildingCompleted(user, userPlanet, building);
            // Only completion is matched against the building id. Other construction events are
            // not handled here.
            if (building.Id == _buildingId)
                OnConstructionTimelineStatusChanged.SafeInvoke();
        }

        private void TechDeveloperTimelineStatusChange()
        {
            if (_specialization == BuildingParams.SpecializationType.TechDeveloper)
            {
                OnSpecializationTimelineStatusChanged.SafeInvoke();
            }
        }
        
        private void TwcTimelineStatusChanged()
        {
            if (_specialization == BuildingParams.SpecializationType.TWC)
            {
                OnSpecializationTimelineStatusChanged.SafeInvoke();
            }
        }

        /// <summary>
        /// Looks up the unit's category in GameParams through the id from ToInfo. TWC, Battleship
        /// and Fighter return true and every other category returns false. For example, a Fighter
        /// production returns true even on a TechDeveloper building.
        /// </summary>
        private bool HasRelevantTimelineStatusChanged(UnitProduction unitProduction)
        {
            UnitProductionInfo info = unitProduction.ToInfo();
            var unitProductionParams = GameParams.Instance.GetUnitParams(info.UnitProductionId);
            switch (unitProductionParams.Category)
            {
                case UnitParams.CategoryType.TWC:
                    return true;
                case UnitParams.CategoryType.Battleship:
                case UnitParams.CategoryType.Fighter:
                    return true;
            }

            return false;
        }
    }
}
