/*
 * Emulates a planet after five days of play. It sets building levels per specialization, spends a
 * research budget on technologies and grants resources with a larger premium than the other low
 * presets. The user's visual events are then cleared.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using System.Collections.Generic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_PlanetLow5DaysCmd : Cheat_BasePlanetEmulationCmd
    {
        public Cheat_PlanetLow5DaysCmd()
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
                { BuildingParams.SpecializationType.UnitManufacturer, 4  },
                { BuildingParams.SpecializationType.CyberPlant, 4 },
                { BuildingParams.SpecializationType.TechDeveloper, 4 },
                { BuildingParams.SpecializationType.MCC, 3 },
                { BuildingParams.SpecializationType.Radar, 4 },
                { BuildingParams.SpecializationType.Miner, 6 },
                { BuildingParams.SpecializationType.Storage, 6 },
                { BuildingParams.SpecializationType.Bunker, 1 },
                { BuildingParams.SpecializationType.Corporation, 1 },
                { BuildingParams.SpecializationType.BuildingBooster, 2 },
                { BuildingParams.SpecializationType.TWC, 2 },
            };

            // -Buildings

            //set R&D at 300k GC
            ApplyBuildings(user, buildings);
            // Scaled by TechsLevelsCoefficient, this budget decides which technologies
            // GetTechnologiesFromBudget returns.
            ApplyTechnologies(user, 300000m);
            // Metal 60000, polymer 40000, antimatter 920000 and premium 2000, each scaled by its
            // coefficient.
            ApplyResources(user, 60000, 40000, 920000, 2000);

            // Clear user's event journals
            ClearEvents(user);

            // Visual events are cleared only after all grants have been applied.
            return VoidResult.CreateSuccess();
        }
    }
}
