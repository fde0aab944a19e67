/*
 * Emulates a planet after ten days of play. It sets fixed building levels per specialization,
 * picks technologies from a research budget and grants resources and premium, all through the base
 * helpers. The user's visual events are cleared afterwards.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using System.Collections.Generic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public class Cheat_PlanetLow10DaysCmd : Cheat_BasePlanetEmulationCmd
    {
        public Cheat_PlanetLow10DaysCmd()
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
                { BuildingParams.SpecializationType.UnitManufacturer, 7 },
                { BuildingParams.SpecializationType.CyberPlant, 7 },
                { BuildingParams.SpecializationType.TechDeveloper, 7 },
                { BuildingParams.SpecializationType.MCC, 5 },
                { BuildingParams.SpecializationType.Radar, 8 },
                { BuildingParams.SpecializationType.Miner, 8 },
                { BuildingParams.SpecializationType.Storage, 8 },
                { BuildingParams.SpecializationType.Bunker, 5 },
                { BuildingParams.SpecializationType.Corporation, 5 },
                { BuildingParams.SpecializationType.BuildingBooster, 6 },
                { BuildingParams.SpecializationType.TWC, 6 },
            };

            // -Buildings

            //set R&D at 100M GC
            ApplyBuildings(user, buildings);
            // The budget is scaled by TechsLevelsCoefficient before GetTechnologiesFromBudget
            // chooses which technologies to set.
            ApplyTechnologies(user, 100000000m);
            // Metal 150000, polymer 90000, antimatter 980000 and premium 1000, each scaled by its
            // coefficient.
            ApplyResources(user, 150000, 90000, 980000, 1000);

            // Clear user's event journals
            ClearEvents(user);
            // ClearEvents runs after every helper, so any visual events the helpers add are
            // removed as well.
            return VoidResult.CreateSuccess();
        }
    }
}
