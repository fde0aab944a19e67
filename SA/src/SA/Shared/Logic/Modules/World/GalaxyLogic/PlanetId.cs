using System;
using MessagePack;
using SA.Shared.Logic.Modules.World.MapLogic;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    /// <summary>
    /// Galaxy coordinates of a planet (or other entity), centered on zero.
    /// default(PlanetId) stands for "no planet".
    /// </summary>
    [MessagePackObject]
    public struct PlanetId : IEquatable<PlanetId>
    {
        [Key(0)]
        public short X;

        [Key(1)]
        public short Y;

        public PlanetId(short x, short y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// A planet id is valid when it lies inside the static map (array coordinates from 0 to
        /// the map dimension). Before the map settings are known only "no planet" is invalid.
        /// </summary>
        public bool IsValid()
        {
            var settings = Map.Settings;
            if (settings == null)
            {
                return X != 0 || Y != 0;
            }

            int x = X + settings.XBasis;
            int y = Y + settings.YBasis;
            return x >= 0 && y >= 0 && x < settings.XMapDimension && y < settings.YMapDimension;
        }

        public double GetDistanceTo(PlanetId other)
        {
            double dx = X - other.X;
            double dy = Y - other.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public bool Equals(PlanetId other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is PlanetId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (X << 16) ^ (ushort)Y;
        }

        public static bool operator ==(PlanetId left, PlanetId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(PlanetId left, PlanetId right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return X + ":" + Y;
        }

        /// <summary>
        /// The coordinates as shown in labels and action reports, "X:Y".
        /// </summary>
        public string ToStringEx()
        {
            return ToString();
        }
    }
}
