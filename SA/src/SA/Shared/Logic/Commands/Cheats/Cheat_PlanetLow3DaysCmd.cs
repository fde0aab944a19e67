/*
 * Emulates a planet after three days of play, following the same steps as the other low presets
 * with the smallest levels, budget and resources.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using System.Collections.Generic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_PlanetLow3DaysCmd : Cheat_BasePlanetEmulationCmd
    {
        public Cheat_PlanetLow3DaysCmd()
        {
        }

        public override VoidResult Execute(User user)
        {
            var baseResult = base.Execute(user);
            if (baseResult.Failure)
                return baseResult;
            // +Buildings

            Dictionary<BuildingParams.SpecializationType, int> buildings = new Dictionary<BuildingParams.SpecializationType, int>()
            {
                { BuildingParams.SpecializationType.UnitManufacturer, 3 },
                { BuildingParams.SpecializationType.CyberPlant, 3 },
                { BuildingParams.SpecializationType.TechDeveloper, 3 },
                { BuildingParams.SpecializationType.MCC, 2 },
                { BuildingParams.SpecializationType.Radar, 3 },
                { BuildingParams.SpecializationType.Miner, 4 },
                { BuildingParams.SpecializationType.Storage, 4 },
                { BuildingParams.SpecializationType.Corporation, 1 },
                { BuildingParams.SpecializationType.BuildingBooster, 1 },
                { BuildingParams.SpecializationType.TWC, 1 },
            };

            // -Buildings

            //set R&D at 50k GC
            ApplyBuildings(user, buildings);
            // Bunker has no entry in the levels above, so ApplyBuildings leaves bunker buildings
            // at their current level.
            ApplyTechnologies(user, 50000m);
            // Metal 30000, polymer 20000, antimatter 910000 and premium 1000, each scaled by its
            // coefficient. The budget above is also scaled, by TechsLevelsCoefficient.
            ApplyResources(user, 30000, 20000, 910000, 1000);

            // Clear user's event journals
            ClearEvents(user);

            // Visual events are cleared only after all grants have been applied.
            return VoidResult.CreateSuccess();
        }
    }
}
