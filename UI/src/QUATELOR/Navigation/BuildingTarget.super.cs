/*
 * Navigation target for a building visual. Two targets are equal when both the building and
 * SpecialInfo match.
 */
using System;
using Game.LocalMode.Behaviour.Buildings;

namespace QUATELOR.Navigation
{
    public class BuildingTarget : ElementTarget, IEquatable<BuildingTarget>
    {
        public readonly BuildingVisual Building;

        public BuildingTarget(BuildingVisual building, string specialInfo = null) : base(specialInfo)
        {
            Building = building;
        }

        #region Equality members

        public bool Equals(BuildingTarget other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(Building, other.Building) && string.Equals(SpecialInfo, other.SpecialInfo);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a subclass instance never equals a
            // BuildingTarget here.
            if (obj.GetType() != GetType()) return false;
            return Equals((BuildingTarget) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the two fields the same way Equals compares them, so equal targets hash
                // alike. The unchecked block lets the multiply by 397 wrap on overflow rather than
                // throw.
                return ((Building != null ? Building.GetHashCode() : 0) * 397) ^
                       (SpecialInfo != null ? SpecialInfo.GetHashCode() : 0);
            }
        }

        #endregion
    }
}
