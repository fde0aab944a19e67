/*
 * A production building limited to Defense units. It adds a defense volume cap on top of the base
 * production checks.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public class CyberPlantBuilding : UnitProductionBuilding
    {
        public CyberPlantBuilding(UserPlanet planet) : base(planet, BoostTypes.DefenseProductionBonusSlot) { }

        public override IEnumerable<UnitParams.CategoryType> UnitTypes
        {
            get
            {
                yield return UnitParams.CategoryType.Defense;
            }
        }

        public override BuildingParams.SpecializationType SpecializationType =>
            BuildingParams.SpecializationType.CyberPlant;

        public override BoostTypes ProductionLimit => BoostTypes.DefenseUnitProductionLimit;
        public override BoostTypes ProductionLimitBoost => BoostTypes.DefenseUnitProductionLimitBoost;

        /// <summary>
        /// Sums three volumes: units already on the planet in this building's categories,
        /// everything queued here, and the new order. If the sum exceeds the limit it returns
        /// Unit_TooMuch; otherwise it defers to the base checks. For example, with a limit of 100,
        /// 60 on the planet, 30 queued, and 3 new units of volume 4, the total is 102 and the order
        /// is rejected.
        /// </summary>
        public override VoidResult CanStartUnitProduction(string id, int count)
        {
            var unitParams = GameParams.Instance.GetUnitParams(id);

            if (unitParams == null)
            {
                return ErrorCode.Unit_Null;
            }

            // The limit is the replaceable bonus cast to int, then raised by the limit boost.
            var defLimit = (int) Planet.User.Bonuses.GetBonusReplaceable(BoostTypes.DefenseUnitsLimit);
            
            defLimit = Planet.User.Bonuses.ApplyBonusTo(defLimit, BoostTypes.DefenseUnitsLimitBoost);
            
            // Null units and units of other categories count as 0.
            var curTotalVol = Planet.Fleet.Units.Sum(u =>
                u == null || !UnitTypes.Contains(u.Params.Category) ? 0 : u.Params.Units * u.Count);
            
            // Every queued entity in this building counts, by Params.Units times Count.
            var curInProductVol = Entities.Sum(p => p.Params.Units * p.Count);

            var totalProductVol = curTotalVol + curInProductVol + unitParams.Units * count;

            if (totalProductVol > defLimit)
            {
                return ErrorCode.Unit_TooMuch;
            }

            return base.CanStartUnitProduction(id, count);
        }
    }
}
