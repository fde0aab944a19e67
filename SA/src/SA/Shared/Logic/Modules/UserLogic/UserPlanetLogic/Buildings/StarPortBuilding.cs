/*
 * Sets up a star-port unit production building. It accepts civil, combat, premium and blueprint
 * unit categories. It registers its bonus slot under the fleet production bonus boost and reports
 * the unit-manufacturer specialization with the ship production limit boosts. The base class reads
 * these values to filter productions, choose the applicable entity type and cap the units one
 * production may need.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Parameters.GameParameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings {
    public class StarPortBuilding : UnitProductionBuilding {
        public StarPortBuilding(UserPlanet planet):
            base(planet, GameParameters.BoostTypes.FleetProductionBonusSlot) {}

        public override IEnumerable<UnitParams.CategoryType> UnitTypes {
            get {
                yield return UnitParams.CategoryType.Civil;
                yield return UnitParams.CategoryType.Combat;
                yield return UnitParams.CategoryType.Premium;
                yield return UnitParams.CategoryType.Blueprints;
            }
        }

        /// <summary>
        /// UnitManufacturer makes the base class tag every production with
        /// ApplicableEntityType.UnitProduction.
        /// </summary>
        public override BuildingParams.SpecializationType SpecializationType {
            get { return BuildingParams.SpecializationType.UnitManufacturer; }
        }

        public override GameParameters.BoostTypes ProductionLimit {
            get { return GameParameters.BoostTypes.ShipUnitProductionLimit; }
        }

        public override GameParameters.BoostTypes ProductionLimitBoost {
            get { return GameParameters.BoostTypes.ShipUnitProductionLimitBoost; }
        }
    }
}
