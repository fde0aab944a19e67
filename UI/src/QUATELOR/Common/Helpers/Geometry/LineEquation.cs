using UnityEngine;

namespace QUATELOR.Common.Helpers.Geometry
{
    /// <summary>
    /// The line through two points, in the x/y plane. As the other side of an intersection it stands for the segment
    /// between its two points.
    /// </summary>
    public class LineEquation
    {
        public LineEquation(Vector3 start, Vector3 end)
        {
            Start = start;
            End = end;
        }

        public Vector3 Start { get; private set; }

        public Vector3 End { get; private set; }

        /// <summary>
        /// Where this (endless) line crosses the segment of the other line, or null when it does not (parallel lines
        /// included). z is taken along the segment.
        /// </summary>
        public Vector3? GetIntersectionWithLineSegment(LineEquation segment)
        {
            var p = new Vector2(Start.x, Start.y);
            var r = new Vector2(End.x - Start.x, End.y - Start.y);
            var q = new Vector2(segment.Start.x, segment.Start.y);
            var s = new Vector2(segment.End.x - segment.Start.x, segment.End.y - segment.Start.y);

            var denominator = Cross(r, s);
            if (Mathf.Abs(denominator) < float.Epsilon)
            {
                return null;
            }

            // Position along the segment: 0 at its start, 1 at its end.
            var u = Cross(q - p, r) / denominator;
            if (u < 0f || u > 1f)
            {
                return null;
            }

            return Vector3.Lerp(segment.Start, segment.End, u);
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }
    }
}
