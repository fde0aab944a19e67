/*
 * Shared helpers for planet emulation cheats: a subclass builds target building levels, technology
 * levels or a research budget and resource amounts, then calls ApplyBuildings, ApplyTechnologies,
 * ApplyResources and ClearEvents in turn. Each helper scales its input by a coefficient from the
 * base class and writes to the user's current planet through SetEntity or AddResources.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SA.Shared.Logic.Commands.Cheats
{
    public abstract class Cheat_BasePlanetEmulationCmd : Cheat_PlanetBaseCmd
    {
        protected Cheat_BasePlanetEmulationCmd()
        {
        }

        public void ClearEvents(User user)
        {
            user.VisualEvents.Clear();
        }

        /// <summary>
        /// Walks every building id in the game parameters and looks up the target level by that
        /// building's specialization, skipping specializations absent from levels. Several ids
        /// sharing one specialization all get the same level.
        /// </summary>
        protected void ApplyBuildings(User user, Dictionary<BuildingParams.SpecializationType, int> levels)
        {
            var planet = user.Planets.Planet;
            foreach (KeyValuePair<string, Dictionary<int, BuildingParams>> keyValuePair in GameParams.Instance.Buildings)
            {
                int newLevel;
                // The specialization is read from the first level entry of the id's level table.
                BuildingParams.SpecializationType specialization = keyValuePair.Value.FirstOrDefault().Value.Specialization;

                if (!levels.TryGetValue(specialization, out newLevel))
                {
                    continue;
                }

                // Scaled, then clamped to 1..max: target 8 with coefficient 0.5 gives 4, and with
                // 0.1 gives (int)0.8 = 0, raised to 1.
                newLevel = Math.Max(1, (int)(newLevel * BuildingsLevelsCoefficient));
                int maxBuildingLevel = GameParams.Instance.GetMaxBuildingLevel(specialization);
                newLevel = Math.Min(maxBuildingLevel, newLevel);

                SetEntity(planet, keyValuePair.Key, newLevel);
            }
        }

        /// <summary>
        /// Only ids present in levels with a nonzero level are written, each raised to at least 1
        /// after scaling. Unlike buildings, no maximum level is applied here.
        /// </summary>
        protected void ApplyTechnologies(User user, Dictionary<string, int> levels)
        {
            var planet = user.Planets.Planet;
            foreach (KeyValuePair<string, Dictionary<int, TechnologyParams>> keyValuePair in GameParams.Instance.Technologies)
            {
                string id = keyValuePair.Key;
                int newLevel;
                if (!levels.TryGetValue(id, out newLevel))
                {
                    continue;
                }

                if (newLevel == 0)
                    continue;

                newLevel = Math.Max(1, (int)(newLevel * TechsLevelsCoefficient));

                SetEntity(planet, id, newLevel);
            }
        }

        /// <summary>
        /// Budget variant: the research budget is scaled by TechsLevelsCoefficient and floored at
        /// 0. The technologies the game parameters pick for that budget are then set on the planet.
        /// </summary>
        protected void ApplyTechnologies(User user, decimal researchBudget)
        {
            var planet = user.Planets.Planet;
            decimal budget = decimal.MaxValue;

            double multipliedBudget = Math.Max(0.0, (double)researchBudget * TechsLevelsCoefficient);
            // The scaled double only replaces decimal.MaxValue when it is smaller, so the cast
            // back to decimal cannot overflow; for example, 50000 with a coefficient of 2 becomes
            // 100000.
            if (multipliedBudget < (double)budget)
            {
                budget = (decimal)multipliedBudget;
            }

            ReadOnlyCollection<TechnologyParams> technologies = GameParams.Instance.GetTechnologiesFromBudget(budget);
            foreach (TechnologyParams item in technologies)
            {
                SetEntity(planet, item);
            }
        }

        protected void ApplyResources(User user, double metal, double polymer, double am, uint premium)
        {
            var planet = user.Planets.Planet;
            planet.AddResources(new Resources
            {
                Metal = metal * ResourcesCoefficient,
                Polymer = polymer * ResourcesCoefficient,
                AM = am * ResourcesCoefficient,
            },
                AddResourcesReason.Cheat
            );

            // Premium is scaled by PremiumCoefficient and truncated to uint, so 1000 at 0.5 adds
            // 500.
            user.PremiumModule.AddForFree((uint)(premium * PremiumCoefficient));
        }

        public enum CheatEmulationPeriod
        {
            Days3,
            Days5,
            Days7,
            Days10
        }
    }
}
