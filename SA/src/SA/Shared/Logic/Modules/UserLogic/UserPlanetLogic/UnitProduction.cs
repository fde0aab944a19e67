/*
 * Timeline-backed production of a number of units of one type on a planet, created new from unit
 * parameters or restored from saved info. The base action entity drives the timeline and calls the
 * completion callback. ToInfo stores the unit id and count together with the timeline state, and
 * the restoring constructor reads both back, looking the parameters up again by id.
 */
using System;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic
{
    public sealed class UnitProduction : ActionEntity<UnitProduction, UnitParams, UnitProductionInfo>,
        IApplicableEntity
    {
        private readonly int _count;
        private readonly ApplicableEntityType _applicableType;

        public UnitProduction(PlanetId planetId, UnitParams unitParams, int count,
                              Action<UnitProduction> onUnitProductionDone, IUserTimelineController timelineController,
                              ApplicableEntityType applicableType) :
            base(timelineController, planetId, unitParams, onUnitProductionDone, null)
        {
            _count = count;
            _applicableType = applicableType;
        }

        /// <summary>
        /// Restores from saved info: the base receives the info so that timeline state carries
        /// over, and the count comes from the stored value.
        /// </summary>
        public UnitProduction(PlanetId planetId, UnitProductionInfo unitInfo, 
            Action<UnitProduction> onUnitProductionDone, IUserTimelineController timelineController,
            ApplicableEntityType applicableType) : 
            base(timelineController, planetId, 
                GetParams(unitInfo), onUnitProductionDone, unitInfo)
        {
            _applicableType = applicableType;
            _count = unitInfo.UnitProductionCount;
        }

        public int Count => _count;
        public override BoostableEntityType BoostableType => BoostableEntityType.UnitProduction;
        public bool IsApplied { get; private set; }
        public ApplicableEntityType ApplicableType => _applicableType;
        protected override TimelineCompletionType CompletionType => TimelineCompletionType.LocalWaitForRemote;

        public override UnitProductionInfo ToInfo()
        {
            UnitProductionInfo unitInfo = new UnitProductionInfo
            {
                UnitProductionId = Params.Id,
                UnitProductionCount = Count
            };
            SetTimelineEntityInfo(unitInfo);
            return unitInfo;
        }
        
        public void SetApplied()
        {
            IsApplied = true;
        }

        /// <summary>
        /// Static because it runs inside the base constructor arguments, before the instance
        /// exists.
        /// </summary>
        private static UnitParams GetParams(UnitProductionInfo unitInfo)
        {
            return GameParams.Instance.GetUnitParams(unitInfo.UnitProductionId);
        }
    }
}
