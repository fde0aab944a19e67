/*
 * Three-component resource amount (metal, polymer, AM), serialized as a MessagePack struct at keys
 * 0–2. Most operators work component-wise and clamp results at zero; scaling by a double,
 * SubstractionUnsafe and Create do not clamp. The comparison operators hold when any single
 * component satisfies them. The two IsLess overloads add a rounding or percentage slack before
 * comparing. ResourceExtensions adds cached enum names and a per-component transform through
 * decimal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using SA.Common.BaseTypesUtilities;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public struct Resources {
        public enum Type {
            None = 0,
            Metal = 1,
            Polymer = 2,
            AM = 3
        }

        [Key(0)]
        public double Metal;
        [Key(1)]
        public double Polymer;
        [Key(2)]
        public double AM;

        public const double DoubleTolerance = 1.0;
        private const double DiscountPercent = 0.01;

        [IgnoreMember]
        public double Total => Metal + Polymer + AM;

        public static Resources Empty => new Resources();

        /// <summary>
        /// First rounds both sides up through CalculateRoundDiscount, then returns true when some
        /// component of resources exceeds this. For example, Metal 12,346 and 12,348 both become
        /// 12,350, so neither counts as greater.
        /// </summary>
        public bool IsLess(Resources resources, bool ignoreError = true) {
            Resources a = this + CalculateRoundDiscount(this);
            Resources b = resources + CalculateRoundDiscount(resources);

            return b > a;
        }

        /// <summary>
        /// Scales resources by factor, then gives this a slack of 1% of the leading power of ten of
        /// each scaled component; the result is true if any component still falls short. For
        /// example, Metal 1,000 × 2 needs 2,000, the slack is 10, so 1,990 is not less.
        /// </summary>
        public bool IsLess(Resources resources, decimal factor) {
            resources *= (double)factor;
            Resources r = this + CalculateDiscount(resources);

            return r < resources;
        }

        /// <summary>
        /// Returns how far value moves when expressed in its magnitude unit (1 below 10,000, then
        /// thousands, millions, billions or trillions) with two decimals, cutting off a fraction
        /// under 0.1. For example, 12,346 is 12.346 thousand, which becomes 12.35, giving +4;
        /// 12,050 has fraction 0.05 and becomes 12,000, giving −50. Zero or negative input returns
        /// 0.
        /// </summary>
        private double DiscountedRounding(double value) {
            if (value <= 0.0)
                return 0.0;

            double div = 1;
            if(value >= 1e12) 
                div = 1e12;
            else if(value >= 1e9) 
                div = 1e9;
            else if(value >= 1e6) 
                div = 1e6;
            else if(value >= 10000) 
                div = 1000;

            double intVal = Math.Truncate(value / div);
            double fracVal = value / div - intVal;

            //we add error only if fraction less than 0.1 
            if(fracVal < 0.1f) {
                var res = intVal * div;

                var error = res - value;

                return error;
            }
            else {
                var res = (intVal + Math.Round(fracVal, 2)) * div;

                var error = res - value;

                return error;
            }
        }

        /// <summary>
        /// Because + clamps at zero, negative errors are dropped, so adding the result only rounds
        /// a value up: 12,050 stays 12,050.
        /// </summary>
        private Resources CalculateRoundDiscount(Resources resources) {
            Resources r = new Resources();

            foreach(Type resType in Types) {
                double res = DiscountedRounding(resources.GetValue(resType));

                r += Create(resType, res);
            }

            return r;
        }

        /// <summary>
        /// Takes 10 to the floor of log10 of each component, times DiscountPercent, so 4,500 gives
        /// 10³ × 0.01 = 10. A zero component gives log10 = −∞ and so no slack.
        /// </summary>
        private Resources CalculateDiscount(Resources resources) {
            Resources r = new Resources();

            foreach(Type resType in Types) {
                double res = Math.Log10(resources.GetValue(resType));
                res = Math.Floor(res);
                res = Math.Pow(10, res) * DiscountPercent;

                r += Create(resType, res);
            }

            return r;
        }

        /// <summary>
        /// As a struct method, this clears only the instance it runs on; calling it on a copy, such
        /// as a property value, leaves the source unchanged.
        /// </summary>
        public void Clear() {
            this.Metal = 0;
            this.Polymer = 0;
            this.AM = 0;
        }

        /// <summary>
        /// None or any undeclared value returns 0.
        /// </summary>
        public double GetValue(Type resType) {
            switch(resType) {
                case Type.Metal: return Metal;
                case Type.Polymer: return Polymer;
                case Type.AM: return AM;
            }

            return 0;
        }

        /// <summary>
        /// Every Type except None. The loops in CalculateRoundDiscount, CalculateDiscount and Apply
        /// walk this array.
        /// </summary>
        public static readonly Type[] Types =
            Utility.GetEnumValues<Type>().Where(rt => rt != Type.None).ToArray();

        /// <summary>
        /// No clamping here, so a negative factor yields negative amounts.
        /// </summary>
        public static Resources operator *(Resources resources, double factor) {
            return new Resources {
                Metal = resources.Metal * factor,
                Polymer = resources.Polymer * factor,
                AM = resources.AM * factor
            };
        }

        public static Resources operator *(Resources resources1, Resources resources2) {
            return new Resources {
                Metal = Math.Max(0.0, resources1.Metal * resources2.Metal),
                Polymer = Math.Max(0.0, resources1.Polymer * resources2.Polymer),
                AM = Math.Max(0.0, resources1.AM * resources2.AM)
            };
        }

        /// <summary>
        /// A zero divisor gives +∞, 0 after clamping a negative dividend, or NaN for 0/0, which
        /// Math.Max passes through.
        /// </summary>
        public static Resources operator /(Resources resources1, Resources resources2) {
            return new Resources {
                Metal = Math.Max(0.0, resources1.Metal / resources2.Metal),
                Polymer = Math.Max(0.0, resources1.Polymer / resources2.Polymer),
                AM = Math.Max(0.0, resources1.AM / resources2.AM)
            };
        }

        /// <summary>
        /// Metal 5 − 8 gives 0; SubstractionUnsafe gives −3.
        /// </summary>
        public static Resources operator -(Resources resources1, Resources resources2) {
            return new Resources {
                Metal = Math.Max(0.0, resources1.Metal - resources2.Metal),
                Polymer = Math.Max(0.0, resources1.Polymer - resources2.Polymer),
                AM = Math.Max(0.0, resources1.AM - resources2.AM)
            };
        }

        /// <summary>
        /// Not an ordering: {Metal 5, Polymer 1} is both greater and less than {Metal 1, Polymer
        /// 5}.
        /// </summary>
        public static bool operator >(Resources resources1, Resources resources2) {
            return resources1.Metal > resources2.Metal ||
                   resources1.Polymer > resources2.Polymer ||
                   resources1.AM > resources2.AM;
        }

        /// <summary>
        /// !(a &lt; b) therefore means every component of a is at least b's, which is how the
        /// factor overload of IsLess reads its result.
        /// </summary>
        public static bool operator <(Resources resources1, Resources resources2) {
            return resources1.Metal < resources2.Metal ||
                   resources1.Polymer < resources2.Polymer ||
                   resources1.AM < resources2.AM;
        }

        public static Resources SubstractionUnsafe(Resources resources1, Resources resources2) {
            return new Resources {
                Metal = resources1.Metal - resources2.Metal,
                Polymer = resources1.Polymer - resources2.Polymer,
                AM = resources1.AM - resources2.AM
            };
        }

        /// <summary>
        /// CalculateRoundDiscount and Apply accumulate through this operator, so any negative
        /// amount they add becomes 0.
        /// </summary>
        public static Resources operator +(Resources resources1, Resources resources2) {
            return new Resources {
                Metal = Math.Max(0.0, resources1.Metal + resources2.Metal),
                Polymer = Math.Max(0.0, resources1.Polymer + resources2.Polymer),
                AM = Math.Max(0.0, resources1.AM + resources2.AM)
            };
        }

        public bool Equals(Resources r) {
            return Math.Abs(r.Metal - Metal) < 0.001f &&
                   Math.Abs(r.Polymer - Polymer) < 0.001f &&
                   Math.Abs(r.AM - AM) < 0.001f;
        }

        /// <summary>
        /// Splits totalLimit over the floored components, smallest first. Each takes the lesser of
        /// its own amount and an equal share of what is left, and any unused share passes on to the
        /// larger ones. For example, AM 100, Polymer 500 and Metal 2,000 with a limit of 900 give
        /// AM 100, Polymer min(400, 500) = 400 and Metal 400. A negative limit gives zeros.
        /// </summary>
        public static Resources DistributeResources(Resources source, double totalLimit) {
            var list = new List<KeyValuePair<Type, double>> {
                new KeyValuePair<Type, double>(Type.AM, Math.Floor(source.AM)),
                new KeyValuePair<Type, double>(Type.Polymer, Math.Floor(source.Polymer)),
                new KeyValuePair<Type, double>(Type.Metal, Math.Floor(source.Metal))
            };

            // List.Sort is unstable, so among equal amounts the order is not fixed, and neither is
            // which type receives a share that rounds up.
            list.Sort((p, n) => p.Value.CompareTo(n.Value));

            var limited = new Resources();

            for(int i = 0; i < list.Count; i++) {
                var kvp = list[i];
                // Math.Round below rounds halves to even, so a limit of 10 over three equal
                // amounts of 6 yields 3, 4 and 3.
                double remaining = totalLimit / (list.Count - i);
                var amount = Math.Round(Math.Max(0.0, Math.Min(remaining, kvp.Value)));
                switch(kvp.Key) {
                    case Type.AM:
                        limited.AM = amount;
                        break;
                    case Type.Polymer:
                        limited.Polymer = amount;
                        break;
                    case Type.Metal:
                        limited.Metal = amount;
                        break;
                }

                totalLimit -= amount;
            }

            return limited;
        }

        /// <summary>
        /// Sets only the given component, without clamping; None leaves all three at 0.
        /// </summary>
        public static Resources Create(Type type, double typeValue) {
            double metal = type == Type.Metal ? typeValue : 0.0;
            double polymer = type == Type.Polymer ? typeValue : 0.0;
            double am = type == Type.AM ? typeValue : 0.0;
            return new Resources { Metal = metal, Polymer = polymer, AM = am };
        }

        public override string ToString() {
            return $"Metal: {Metal}, Polymer: {Polymer}, AM: {AM}";
        }
    }

    public static class ResourceExtensions {
        /// <summary>
        /// Names of every Type value, None included, filled once by the static constructor.
        /// </summary>
        private static readonly Dictionary<Resources.Type, string> ResourceTypes;

        static ResourceExtensions() {
            Resources.Type[] resourceTypes = (Resources.Type[])Enum.GetValues(typeof(Resources.Type));
            ResourceTypes = new Dictionary<Resources.Type, string>(resourceTypes.Length);
            foreach(Resources.Type type in resourceTypes) {
                ResourceTypes.Add(type, type.ToString());
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a number cast to Type that the enum does not declare.
        /// </summary>
        public static string GetString(this Resources.Type resourceType) {
            return ResourceTypes[resourceType];
        }

        /// <summary>
        /// Passes each component through applicator as decimal and rebuilds the result with +, so
        /// negative results become 0. Converting NaN, infinities or values beyond decimal's range
        /// throws OverflowException.
        /// </summary>
        public static Resources Apply(this Resources resources, Func<Resources.Type, decimal, decimal> applicator) {
            Resources r = new Resources();

            foreach(Resources.Type resType in Resources.Types) {
                var value = (decimal)resources.GetValue(resType);
                value = applicator(resType, value);

                r += Resources.Create(resType, (double)value);
            }

            return r;
        }
    }
}
