/*
 * Holds one decimal amount for each of the three resource types, such as a split or per-resource
 * figure, and allows lookup by resource type.
 */
namespace SA.Shared.Logic.Modules.UserLogic.ResourcesLogic
{
    public struct ResourceDistribution
    {
        public decimal Metal;
        public decimal Polymer;
        public decimal AM;

        public static ResourceDistribution Create(decimal metal, decimal polymer, decimal am)
        {
            return new ResourceDistribution
            {
                Metal = metal,
                Polymer = polymer,
                AM = am,
            };
        }

        public decimal GetValue(Storable.UserLogic.Resources.Type resType)
        {
            switch (resType)
            {
                case Storable.UserLogic.Resources.Type.Metal:
                    return Metal;
                case Storable.UserLogic.Resources.Type.Polymer:
                    return Polymer;
                case Storable.UserLogic.Resources.Type.AM:
                    return AM;
                default:
                    // Any type other than the three listed gives zero instead of an error.
                    return 0.0m;
            }
        }

        /// <summary>
        /// For Metal 1.5, Polymer 2 and AM 0.5, the sum is 4.0.
        /// </summary>
        public decimal Sum => Metal + Polymer + AM;

        public override string ToString()
        {
            return $"Metal: {Metal}, Polymer: {Polymer}, AM: {AM}";
        }
    }
}
