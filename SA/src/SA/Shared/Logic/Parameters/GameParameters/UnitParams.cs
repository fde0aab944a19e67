/*
 * Game parameters for one unit type, extending PrerequisitesParams with stats such as hit points,
 * damage, capacity, speed and fuel, plus a list of RapidFire entries keyed by Id. Equals first
 * requires the base class to match and then compares the stats and the rapid-fire list.
 * GetHashCode hashes the same members, so equal instances get equal hashes. CategoryTypeComparer
 * supplies equality and hashing for CategoryType wherever an IEqualityComparer is taken.
 */
using System.Collections.Generic;
using System.Linq;

namespace SA.Shared.Logic.Parameters.GameParameters
{
    public class UnitParams : PrerequisitesParams
    {
        /// <summary>
        /// One rapid-fire entry: an Id and the Damage tied to it; two entries are equal only when
        /// both fields match.
        /// </summary>
        public struct RapidFire
        {
            public string       Id;
            public long     Damage;

            public override bool Equals(object obj)
            {
                return  obj is RapidFire &&
                        ((RapidFire)obj).Id == Id &&
                        ((RapidFire)obj).Damage == Damage;
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Starting at 13, the result is 7 * (91 + Id hash) + Damage hash, with any
                    // overflow wrapping inside unchecked.
                    int         result     = 13;
                    result = 7 * result + Id.GetHashCode();
                    result = 7 * result + Damage.GetHashCode();
                    return      result;
                }
            }
        }

        public enum CategoryType
        {
            None,
            Civil,
            Combat,
            Defense,
            Premium,
            Blueprints,
            Plasma,
            LowTech,
            Artefact,
            Attack,
            Attack2,
            Battleship,
            Fighter,
            Ship,
            SolarSats,
            SolarSatsSo,
            Space,
            Spy,
            TWC,
            Turret,
            Unknown,
        }

        public enum SpecializationType
        {
            /// <summary>
            /// Values are explicit and 2 is unused; Scanner follows DeathStar and so is 5.
            /// </summary>
            Unknown = 0,
            Spy = 1,
            Cargo = 3,
            DeathStar = 4,
            Scanner,
        }

        public UnitParams()
        {
            Class       = EntityParams.EntityType.Unit;
        }

        public  CategoryType       Category { get; set; }
        public  SpecializationType Specialization { get; set; }
        public  long               Units { get; set; }
        public  long               Hp { get; set; }
        public  long               Damage { get; set; }
        public  long               Capacity { get; set; }
        public  int                Speed { get; set; }
        public  long               Fuel { get; set; }
        public  RapidFire[]        RapidFires { get; set; }
        public  float              VisualSize { get; set; }

        /// <summary>
        /// Compares two categories with == and hashes one to its underlying int, so Combat gives 2;
        /// the shared Instance can be passed wherever an IEqualityComparer&lt;CategoryType&gt; is
        /// wanted.
        /// </summary>
        public sealed class CategoryTypeComparer : IEqualityComparer<CategoryType>
        {
            public static readonly CategoryTypeComparer Instance = new CategoryTypeComparer();

            public bool Equals(CategoryType x, CategoryType y)
            {
                return x == y;
            }

            public int GetHashCode(CategoryType categoryType)
            {
                return (int)categoryType;
            }
        }

        public override bool Equals(object obj)
        {
            // The base check runs first, so a different inherited member ends the comparison
            // before any unit stat is read.
            if (!base.Equals(obj))
                return false;
            var                 other   = obj as UnitParams;
            if (other == null)
                return false;

            // VisualSize takes no part, so units that differ only in it are equal; RapidFires must
            // match in order using RapidFire.Equals, with both null counting as equal.
            return  other.Capacity == Capacity &&
                    other.Category == Category &&
                    other.Specialization == Specialization &&
                    other.Units == Units &&
                    other.Hp == Hp &&
                    other.Damage == Damage &&
                    other.Speed == Speed &&
                    other.Fuel == Fuel &&
                    (RapidFires == null && other.RapidFires == null ||
                    RapidFires != null && other.RapidFires != null && RapidFires.SequenceEqual(other.RapidFires));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the same members Equals compares, in a different order, which is harmless
                // since only equal objects must share a hash; a null RapidFires adds nothing.
                var             result = base.GetHashCode();
                result = 7 * result + Category.GetHashCode();
                result = 7 * result + Specialization.GetHashCode();
                result = 7 * result + Units.GetHashCode();
                result = 7 * result + Damage.GetHashCode();
                result = 7 * result + Hp.GetHashCode();
                result = 7 * result + Capacity.GetHashCode();
                result = 7 * result + Speed.GetHashCode();
                result = 7 * result + Fuel.GetHashCode();
                if (RapidFires != null)
                    foreach (var item in RapidFires)
                        result = 7 * result + item.GetHashCode();
                return result;
            }
        }
    }
}
