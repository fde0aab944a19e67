/*
 * Timeline entity for repairing a list of units, created fresh from a unit list or restored from
 * saved repair info. When its timeline finishes, ActionDone passes the repair to the callback
 * unless Unsubscribe has cleared it first. IsApplied is a separate flag that only SetApplied sets,
 * and ToInfo writes the unit list together with the timeline state.
 */
using System;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using System.Collections.Generic;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public sealed class UnitRepair : TimelineEntity, IBoostableEntity, IApplicableEntity
    {
        private readonly List<UnitInfo> _unitsToRepair;
        /// <summary>
        /// Not readonly because Unsubscribe nulls it to stop later completion notifications.
        /// </summary>
        private Action<UnitRepair> _onUnitRepairDone;
        
        public UnitRepair(IUserTimelineController timelineController, List<UnitInfo> unitsToRepair,
            Action<UnitRepair> onUnitRepairDone) : base(timelineController, null)
        {
            _unitsToRepair = unitsToRepair;
            _onUnitRepairDone = onUnitRepairDone;
        }
        
        public UnitRepair(IUserTimelineController timelineController, UnitRepairInfo repairInfo, 
            Action<UnitRepair> onUnitRepairDone) : base(timelineController, repairInfo)
        {
            // Keeps the list instance from the saved info as its own, and ToInfo hands that same
            // reference back out.
            _unitsToRepair = repairInfo.Units;
            _onUnitRepairDone = onUnitRepairDone;
        }
        
        public BoostableEntityType BoostableType => BoostableEntityType.UnitRepair;
        public bool IsApplied { get; private set; }
        public ApplicableEntityType ApplicableType => ApplicableEntityType.UnitRepair;
        protected override TimelineCompletionType CompletionType => TimelineCompletionType.LocalWaitForRemote;

        public IEnumerable<UnitInfo> UnitsToRepair => _unitsToRepair;

        public void Unsubscribe()
        {
            _onUnitRepairDone = null;
        }

        public void SetApplied()
        {
            IsApplied = true;
        }

        protected override void ActionDone()
        {
            _onUnitRepairDone?.Invoke(this);
        }
        
        public UnitRepairInfo ToInfo()
        {
            UnitRepairInfo repairInfo = new UnitRepairInfo {Units = _unitsToRepair};
            SetTimelineEntityInfo(repairInfo);
            return repairInfo;
        }
    }
}
