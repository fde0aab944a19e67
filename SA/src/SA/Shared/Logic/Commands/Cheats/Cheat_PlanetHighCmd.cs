/*
 * Raises the planet to its top levels. Every building specialization gets the highest level found
 * in the building parameters, and every technology gets its highest level. The result goes through
 * the base helpers together with a large resource grant, and the user's visual events are cleared
 * at the end.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using System.Collections.Generic;
using System.Linq;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_PlanetHighCmd : Cheat_BasePlanetEmulationCmd
    {
        public Cheat_PlanetHighCmd()
        {
        }

        public override VoidResult Execute(User user)
        {
            var baseResult = base.Execute(user);
            if (baseResult.Failure)
                return baseResult;
            // +Buildings

            Dictionary<BuildingParams.SpecializationType, int> buildings = new Dictionary<BuildingParams.SpecializationType, int>();

            foreach (KeyValuePair<string, Dictionary<int, BuildingParams>> keyValuePair in GameParams.Instance.Buildings)
            {
                // The target level is the largest level key defined for this building id.
                int maxLevel = keyValuePair.Value.Keys.Max(x => x);
                BuildingParams.SpecializationType specialization = keyValuePair.Value[maxLevel].Specialization;

                // For a shared specialization, the first building id seen sets the level.
                // ApplyBuildings then applies that level to every id of the specialization, capped
                // by GetMaxBuildingLevel.
                if (!buildings.ContainsKey(specialization))
                {
                    buildings.Add(specialization, maxLevel);
                }
            }

            // -Buildings

            // +Technologies

            Dictionary<string, int> technologies = new Dictionary<string, int>();
            foreach (KeyValuePair<string, Dictionary<int, TechnologyParams>> keyValuePair in GameParams.Instance.Technologies)
            {
                string id = keyValuePair.Key;
                int maxLevel = keyValuePair.Value.Keys.Max(x => x);
                technologies.Add(id, maxLevel);
            }

            // -Technologies

            ApplyBuildings(user, buildings);
            // These maximum levels are still multiplied by TechsLevelsCoefficient, so a
            // coefficient below 1 yields lower levels.
            ApplyTechnologies(user, technologies);
            // Metal 1500000, polymer 900000, antimatter 800000 and premium 1000, each multiplied
            // by its coefficient.
            ApplyResources(user, 1500000, 900000, 800000, 1000);

            // Clear user's event journals
            ClearEvents(user);

            return VoidResult.CreateSuccess();
        }
    }
}
