/*
 * Converts fleet power and resource amounts into power or score values. Each formula reads its
 * coefficients from GameParams.Instance at the moment of the call, so a change to the parameters
 * affects the next call.
 */
using System;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public static class PowerHelper
    {
        /// <summary>
        /// Divides in double arithmetic, scales by GlobalPowerFactor, then rounds to a whole value.
        /// For example, fleetPower 1000 with a coefficient of 4 and a factor of 1 gives 250.
        /// </summary>
        public static double FleetPowerToScore(long fleetPower)
        {
            return Math.Round(
                fleetPower / (double)GameParams.Instance.FirepowerFromPriceCoeff * GameParams.Instance.GlobalPowerFactor);
        }

        public static float ResourcesToPower(Resources resources)
        {
            var k = GameParams.Instance.GlobalPowerFactor;

            // Linear: each resource is multiplied by its own rate and by GlobalPowerFactor, and
            // the three products are summed.
            return (float)resources.Metal * GameParams.Instance.Metal2Power * k + (float)resources.Polymer
                   * GameParams.Instance.Polymer2Power * k + (float)resources.AM * GameParams.Instance.AM2Power * k;
        }

        public static float TechResourcesToPower(Resources resources)
        {
            // Polymer is weighted 2 and AM 4, and metal is ignored, before the value is raised to
            // the power coefficient.
            var resVal = 2.0 * resources.Polymer + 4.0 * resources.AM;
            var power  = GameParams.Instance.TechPowerLCoef * Math.Pow(resVal, GameParams.Instance.TechPowerPCoef);

            return (float)power;
        }

        public static float BuildingResourcesToPower(Resources resources)
        {
            // Same shape as the tech formula, but metal is weighted 1, polymer 2, and AM is
            // ignored.
            var resVal = resources.Metal + 2.0 * resources.Polymer;
            var power  = GameParams.Instance.BuildingPowerLCoef * Math.Pow(resVal, GameParams.Instance.BuildingPowerPCoef);

            return (float)power;
        }
    }
}
