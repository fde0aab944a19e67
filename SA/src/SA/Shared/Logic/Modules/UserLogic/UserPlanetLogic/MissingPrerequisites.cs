/*
 * Records which of the three resources are short and which prerequisite entities are missing, and
 * reports whether anything is missing at all or only resources are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity = SA.Shared.Logic.Parameters.GameParameters.PrerequisitesParams.Entity;
using Type = SA.Shared.Logic.Storable.UserLogic.Resources.Type;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic
{
    public class MissingPrerequisites
    {
        public bool Metal;
        public bool Polymer;
        public bool AM;
        /// <summary>
        /// The capacity of 3 is only an initial size; the list can grow.
        /// </summary>
        public readonly List<Entity> Entities = new List<Entity>(3);

        public bool IsEmpty()
        {
            // True only when no resource flag is set and no entity is listed.
            return !(Metal || Polymer || AM || Entities.Count > 0);
        }

        public bool GetValue(Type resType)
        {
            switch (resType)
            {
                case Type.Metal:
                    return Metal;
                case Type.Polymer:
                    return Polymer;
                case Type.AM:
                    return AM;
                default:
                    // Any other resource type throws here, while SetValue ignores it without
                    // error.
                    throw new Exception("MissingPrerequisites:New unspecified Resource in Resource.Type");
            }
        }

        public void SetValue(Type resType, bool value)
        {
            switch (resType)
            {
                case Type.Metal:
                    Metal = value;
                    break;
                case Type.Polymer:
                    Polymer = value;
                    break;
                case Type.AM:
                    AM = value;
                    break;
            }
        }

        /// <summary>
        /// True only for a pure resource shortfall: Metal alone gives true, but adding one missing
        /// entity turns it to false.
        /// </summary>
        public bool IsLackOfResources()
        {
            return (Metal || Polymer || AM) && Entities.Count == 0;
        }

        public override string ToString()
        {
            string resourceLines = string.Empty;
            if (Metal) resourceLines += "Resource: Ore\n";
            if (Polymer) resourceLines += "Resource: MetaMaterials\n";
            if (AM) resourceLines += "Resource: AntiMatter\n";
            // Lists each set resource, then one line per entity with its id and level.
            return Entities.Aggregate(resourceLines, (current, entity) => current + (entity.Id + " " + entity.Level + "\n"));
        }
    }
}
