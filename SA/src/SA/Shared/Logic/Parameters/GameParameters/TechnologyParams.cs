/*
 * Game parameters for one technology, extending PrerequisitesParams with a category, a list of
 * affected names and a boost table. Equals and GetHashCode first defer to the base class and then
 * fold in these extra members, so two parameter sets compare equal only when every inherited and
 * added member matches. ToInfo turns the parameters into a TechnologyInfo holding just Id and
 * Level.
 */
using SA.Common;
using SA.Shared.Logic.Storable.UserLogic;
using System.Linq;

namespace SA.Shared.Logic.Parameters.GameParameters
{
    public class TechnologyParams : PrerequisitesParams
    {
        public enum CategoryType
        {
            None,
            Base,
            Advanced,
            Combat,
            Military,
        }

        public CategoryType Category        { get; set; }
        public System.Collections.Generic.List<string> Affected { get; set; }

        public System.Collections.Generic.Dictionary<BoostTypes,object> TechBoosts = new System.Collections.Generic.Dictionary<BoostTypes, object>();

        public TechnologyParams()
        {
            Class       = EntityType.Technology;
        }

        public override bool Equals(object obj)
        {
            var             other           = obj as TechnologyParams;
            if (other == null)
                return          false;

            // Affected is compared in order: both null counts as equal, one null does not, and
            // ["a","b"] differs from ["b","a"].
            return base.Equals(obj) &&
                   other.Category == Category &&
                   (other.Affected == null && Affected == null || (other.Affected != null && Affected != null && Affected.SequenceEqual(other.Affected))) &&
                   TechBoosts.DictionaryEqual(other.TechBoosts);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each member is folded in as result = 7 * result + hash inside unchecked, so
                // overflow wraps instead of throwing; an enum hashes to its value, so Category
                // Combat (3) turns a base hash of 1 into 10.
                var         result      = base.GetHashCode();
                    result = 7 * result + Category.GetHashCode();
                if (Affected != null)
                    foreach (var item in Affected)
                        result = 7 * result + item.GetHashCode();
                if (TechBoosts != null)
                    foreach (var item in TechBoosts)
                    {
                        result = 7 * result + item.Key.GetHashCode();
                        // A null boost value leaves result unchanged, so only its key counts.
                        if (item.Value != null) result = 7 * result + item.Value.GetHashCode();
                    }

                return result;
            }
        }

        /// <summary>
        /// Only Id and Level are copied; Category, Affected and TechBoosts are not carried over.
        /// </summary>
        public TechnologyInfo ToInfo()
        {
            return new TechnologyInfo()
                   {
                       Id              = Id,
                       Level           = Level,
                   };
        }

        public override string ToString()
        {
            return string.Format("{0} : {1} : {2}", Id, Level.ToString(), Resources.ToString());
        }
    }
}
