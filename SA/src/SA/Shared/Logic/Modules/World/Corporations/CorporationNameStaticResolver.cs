using System;
using SA.Common.Misc;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    /// <summary>
    /// Proposes a corporation name, tag and flag for a player. The proposals are drawn from a generator seeded
    /// with the user id, so the same player gets the same proposal unless a unique one is asked for.
    /// </summary>
    public static class CorporationNameStaticResolver
    {
        public struct CorporationGeneratedData
        {
            public string Name;
            public string Tag;
        }

        public static CorporationGeneratedData GenerateCorporationData(long userId, bool unique)
        {
            var random = CreateRandom(userId, unique);
            var name = NameGeneration.CreatePlanetName(random, string.Empty);
            var tag = name.Substring(0, Math.Min(4, name.Length)).ToUpperInvariant();
            return new CorporationGeneratedData { Name = name, Tag = tag };
        }

        public static CorporationFlag GenerateCorporationFlag(long userId)
        {
            var random = CreateRandom(userId, true);
            return new CorporationFlag(
                RandomColor(random),
                new SharedCorporationSprite((byte)random.Next(0, 256), (byte)random.Next(0, 256), RandomColor(random)),
                new SharedCorporationSprite((byte)random.Next(0, 256), (byte)random.Next(0, 256), RandomColor(random)));
        }

        static IMonoGameRandom CreateRandom(long userId, bool unique)
        {
            var seed = (int)(userId ^ (userId >> 32));
            return new MonoGameRandom(unique ? seed ^ Environment.TickCount : seed);
        }

        static SharedColor RandomColor(IMonoGameRandom random)
        {
            return new SharedColor((byte)random.Next(0, 256), (byte)random.Next(0, 256), (byte)random.Next(0, 256));
        }
    }
}
