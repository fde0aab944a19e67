/*
 * Holds the common identity of a game entity: id, level, time, class and prefab name, with two
 * further prefab names derived by appending a fixed suffix. Equality compares all five fields and
 * treats times that differ by less than 0.01 as the same.
 */
using System;

namespace SA.Shared.Logic.Parameters.GameParameters
{
    public class EntityParams
    {
        public string Id { get; set; }
        public int Level { get; set; }
        public float Time { get; set; }
        public EntityType Class { get; set; }
        public string PrefabName { get; set; }
        /// <summary>
        /// For PrefabName "Base" this gives "Base_rt"; a null PrefabName gives just the suffix.
        /// </summary>
        public string PrefabRt => this.PrefabName + "_rt";
        public string PrefabStaticRt => this.PrefabName + "_static_rt";

        public EntityParams()
        {
        }

        public override bool Equals(object obj)
        {
            // A null argument and an object of another type both reach the null check and compare
            // unequal.
            var other = obj as EntityParams;
            if (other == null)
            {
                return false;
            }

            return other.Id == this.Id
                && other.Level == this.Level
                && Math.Abs(other.Time - this.Time) < 0.01f
                && other.Class == this.Class
                && other.PrefabName == this.PrefabName;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            hash = 7 * hash + this.Id.GetHashCode();
            hash = 7 * hash + this.Level.GetHashCode();
            hash = 7 * hash + this.Time.GetHashCode();
            hash = 7 * hash + this.Class.GetHashCode();
            hash = 7 * hash + this.PrefabName.GetHashCode();

            return hash;
        }

        public enum EntityType
        {
            None,
            Building,
            Technology,
            Unit,
            Any,
            Planet,
        }
    }
}
