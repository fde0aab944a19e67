/*
 * Produces repeatable pseudo-random numbers. SplitMix spreads the seed into four 32-bit state
 * words, every draw advances that state through NextUInt, and each public overload scales one or
 * two 32-bit draws into its own range. The state is the only thing the overloads share. Two
 * instances seeded alike therefore yield the same sequence only if they make the same calls in the
 * same order.
 */
using System;

namespace SA.Common.Misc
{
    /// <summary>
    /// Seeded pseudo-random generator (xorshift128) with a fixed algorithm, so the same seed gives
    /// the same sequence on client and server. Upper bounds are exclusive; when max is not above
    /// min, min is returned. The overloads without bounds return values from 0 up to the type's
    /// MaxValue (exclusive); NextFloat/NextDouble return values in [0, 1).
    /// </summary>
    public class MonoGameRandom : IMonoGameRandom
    {
        private uint _x;
        private uint _y;
        private uint _z;
        private uint _w;

        /// <summary>
        /// Without a seed the tick count is used, so sequences differ from run to run.
        /// </summary>
        public MonoGameRandom() : this(Environment.TickCount)
        {
        }

        public MonoGameRandom(int seed)
        {
            SetSeed(seed);
        }

        /// <summary>
        /// Derives all four words from one advancing counter, so nearby seeds still give unrelated
        /// states.
        /// </summary>
        protected void SetSeed(int seed)
        {
            var state = (uint)seed;
            _x = SplitMix(ref state);
            _y = SplitMix(ref state);
            _z = SplitMix(ref state);
            _w = SplitMix(ref state);
            // An all-zero state would produce only zeros forever, so one word is forced non-zero.
            if ((_x | _y | _z | _w) == 0)
            {
                _w = 0x9E3779B9u;
            }
        }

        private static uint SplitMix(ref uint state)
        {
            state += 0x9E3779B9u;
            var z = state;
            z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
            z = (z ^ (z >> 13)) * 0xC2B2AE35u;
            return z ^ (z >> 16);
        }

        /// <summary>
        /// Each call shifts the four words along and mixes the oldest into the newest; the returned
        /// value is the new _w.
        /// </summary>
        private uint NextUInt()
        {
            var t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            _w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
            return _w;
        }

        private ulong NextULong()
        {
            // Takes two draws; the first forms the high half.
            return ((ulong)NextUInt() << 32) | NextUInt();
        }

        public byte NextByte()
        {
            // The upper bound is exclusive, so 255 itself never comes back.
            return (byte)Next(0, byte.MaxValue);
        }

        public byte NextByte(byte max)
        {
            return (byte)Next(0, max);
        }

        public byte NextByte(byte min, byte max)
        {
            return (byte)Next(min, max);
        }

        public short NextShort()
        {
            return (short)Next(0, short.MaxValue);
        }

        public short NextShort(short max)
        {
            return (short)Next(0, max);
        }

        public short NextShort(short min, short max)
        {
            return (short)Next(min, max);
        }

        public int Next()
        {
            return Next(0, int.MaxValue);
        }

        public int Next(int max)
        {
            return Next(0, max);
        }

        public int Next(int min, int max)
        {
            // An empty or inverted range draws nothing and leaves the state unchanged.
            if (max <= min)
            {
                return min;
            }

            // Widened to long so max - min cannot overflow; Next(int.MinValue, int.MaxValue) has a
            // range of 4294967295.
            var range = (ulong)((long)max - min);
            // Scales a draw to [0, range) by multiplying and keeping the high 32 bits. Example:
            // Next(10, 20) with a draw of 2147483648 gives 10 + 5 = 15.
            return (int)(min + (long)((NextUInt() * range) >> 32));
        }

        public long NextLong()
        {
            return NextLong(0, long.MaxValue);
        }

        public long NextLong(long max)
        {
            return NextLong(0, max);
        }

        public long NextLong(long min, long max)
        {
            if (max <= min)
            {
                return min;
            }

            var range = (ulong)(max - min);
            // Takes two draws and reduces them modulo the range.
            return (long)((ulong)min + NextULong() % range);
        }

        public double NextDouble()
        {
            // Divides the top 53 bits of a 64-bit draw by 2^53, which gives a value in [0, 1)
            // where every step is exactly representable.
            return (NextULong() >> 11) * (1.0 / 9007199254740992.0);
        }

        public double NextDouble(double max)
        {
            return NextDouble(0, max);
        }

        public double NextDouble(double min, double max)
        {
            if (max <= min)
            {
                return min;
            }

            return min + (max - min) * NextDouble();
        }

        public float NextFloat()
        {
            // Divides the top 24 bits by 2^24, the precision of a float.
            return (NextUInt() >> 8) * (1f / 16777216f);
        }

        public float NextFloat(float max)
        {
            return NextFloat(0, max);
        }

        public float NextFloat(float min, float max)
        {
            if (max <= min)
            {
                return min;
            }

            var value = min + (max - min) * NextFloat();
            // Rounding can land exactly on max; keep the bound exclusive.
            return value < max ? value : min;
        }
    }
}
