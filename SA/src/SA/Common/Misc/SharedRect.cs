using System;

namespace SA.Common.Misc
{
    /// <summary>
    /// An axis-aligned rectangle in map (tile) coordinates, given by its four edges; Top is the
    /// smaller y and Bottom the larger. The default value is the empty rect at the origin.
    /// </summary>
    public struct SharedRect : IEquatable<SharedRect>
    {
        public readonly float Left;
        public readonly float Right;
        public readonly float Top;
        public readonly float Bottom;

        public SharedRect(float left, float right, float top, float bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public float Width => Right - Left;

        public float Height => Bottom - Top;

        public float Area => Width * Height;

        /// <summary>
        /// True when the other rect lies wholly inside this one (shared edges count as inside).
        /// An empty rect contains nothing.
        /// </summary>
        public bool Contains(SharedRect other)
        {
            return Area > 0
                   && other.Left >= Left && other.Right <= Right
                   && other.Top >= Top && other.Bottom <= Bottom;
        }

        /// <summary>
        /// True when the point lies inside the rect or on its edges.
        /// </summary>
        public bool Contains(float x, float y)
        {
            return x >= Left && x <= Right && y >= Top && y <= Bottom;
        }

        public bool Equals(SharedRect other)
        {
            return Left == other.Left && Right == other.Right && Top == other.Top && Bottom == other.Bottom;
        }

        public override bool Equals(object obj)
        {
            return obj is SharedRect other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = Left.GetHashCode();
                hash = hash * 397 ^ Right.GetHashCode();
                hash = hash * 397 ^ Top.GetHashCode();
                return hash * 397 ^ Bottom.GetHashCode();
            }
        }

        public override string ToString()
        {
            return $"[SharedRect L={Left} R={Right} T={Top} B={Bottom}]";
        }
    }
}
