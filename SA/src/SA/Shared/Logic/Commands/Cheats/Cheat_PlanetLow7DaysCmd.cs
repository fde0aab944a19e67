/*
 * Emulates a planet after seven days of play, with levels, budget and resources between the
 * five-day and ten-day presets. The user's visual events are cleared afterwards.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using System.Collections.Generic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public class Cheat_PlanetLow7DaysCmd : Cheat_BasePlanetEmulationCmd
    {
        public Cheat_PlanetLow7DaysCmd()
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
                { BuildingParams.SpecializationType.UnitManufacturer, 6 },
                { BuildingParams.SpecializationType.CyberPlant, 6 },
                { BuildingParams.SpecializationType.TechDeveloper, 6 },
                { BuildingParams.SpecializationType.MCC, 4 },
                { BuildingParams.SpecializationType.Radar, 5 },
                { BuildingParams.SpecializationType.Miner, 7 },
                { BuildingParams.SpecializationType.Storage, 7 },
                { BuildingParams.SpecializationType.Bunker, 3 },
                { BuildingParams.SpecializationType.Corporation, 4 },
                { BuildingParams.SpecializationType.BuildingBooster, 3 },
                { BuildingParams.SpecializationType.TWC, 3 },
            };

            // -Buildings

            //set R&D at 900k GC
            ApplyBuildings(user, buildings);
            // Scaled by TechsLevelsCoefficient before the technologies are chosen from the budget.
            ApplyTechnologies(user, 900000m);
            // Metal 90000, polymer 60000, antimatter 950000 and premium 1000, each scaled by its
            // coefficient.
            ApplyResources(user, 90000, 60000, 950000, 1000);

            // Clear user's event journals
            ClearEvents(user);
            // Visual events are cleared only after all grants have been applied.
            return VoidResult.CreateSuccess();
        }
    }
}
