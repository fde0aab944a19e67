/*
 * Derives per-planet values by reseeding a shared random generator from the PlanetId hash before
 * drawing, so each value depends only on that hash and the arguments. The name, size, visual type,
 * position and rotation are produced this way. GenerateShowingPriority is the exception: it takes
 * no id and draws from a fresh Guid on every call.
 */
using System;
using SA.Common.Misc;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable.MapLogic;

namespace SA.Shared.Logic.Modules.World.MapLogic
{
    public static class EntityInfoStaticResolver
    {
        /// <summary>
        /// One generator per thread, so reseeding on one thread cannot disturb draws on another.
        /// The getter below creates it lazily because a ThreadStatic field initializer would run
        /// only for the first thread.
        /// </summary>
        [ThreadStatic]
        private static ResettableMonoGameRandom _resettableRandom;

        private static ResettableMonoGameRandom ResettableRandom => _resettableRandom ?? (_resettableRandom = new ResettableMonoGameRandom());

        public static int GenerateInt(PlanetId id, int min, int max)
        {
            ResettableRandom.ResetSeedTo(id.GetHashCode());
            return ResettableRandom.Next(min, max);
        }

        public static string GenerateName(PlanetId id)
        {
            ResettableRandom.ResetSeedTo(id.GetHashCode());
            return NameGeneration.CreatePlanetName(ResettableRandom, string.Empty);
        }

        public static byte GenerateVisualType(PlanetId id)
        {
            ResettableRandom.ResetSeedTo(id.GetHashCode());
            return (byte)(ResettableRandom.Next()%8 + 1);
        }

        public static ushort GenerateShowingPriority()
        {
            // Truncates a fresh Guid's hash to 16 bits, so the result is unrelated to any planet.
            return (ushort) Guid.NewGuid().GetHashCode();
        }

        public static SharedVec2 GeneratePosition(PlanetId id)
        {
            ResettableRandom.ResetSeedTo(id.GetHashCode());
            // X takes the first fraction drawn after reseeding and Y the second.
            return new SharedVec2(id.X + GetFraction(), id.Y + GetFraction());
        }

        public static int GenerateRotationSpeed(PlanetId id)
        {
            ResettableRandom.ResetSeedTo(id.GetHashCode());

            int sign = ResettableRandom.Next(0, 10) > 5 ? 1 : -1;
            return sign*ResettableRandom.Next(5, 10);
        }

        private static float GetFraction()
        {
            // Falls back to a 0.4 to 0.6 shift when GameParams has not been loaded.
            float min = Parameters.GameParameters.GameParams.Instance != null ? Parameters.GameParameters.GameParams.Instance.MinPositionShift : 0.4f;
            float max = Parameters.GameParameters.GameParams.Instance != null ? Parameters.GameParameters.GameParams.Instance.MaxPositionShift : 0.6f;

            return ResettableRandom.NextFloat(min, max);
        }

	    public static float GenerateSizeInRange(PlanetId id, float min, float max)
		{
			ResettableRandom.ResetSeedTo(id.GetHashCode());
			return ResettableRandom.NextFloat(min, max);
		}
    }
}
