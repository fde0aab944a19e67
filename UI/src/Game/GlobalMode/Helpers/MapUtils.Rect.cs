using SA.Common.Misc;
using UnityEngine;

namespace Game.GlobalMode.Helpers
{
    public static partial class MapUtils
    {
        /// <summary>
        /// Scales the rect in place about its centre, as the SharedRect overload does: koef 2 on
        /// width 10 adds 5 on each side.
        /// </summary>
        public static void ScaleRect(this ref Rect rect, float widthKoef, float heightKoef)
        {
            Vector2 center = rect.center;
            rect.width *= widthKoef;
            rect.height *= heightKoef;
            rect.center = center;
        }

        /// <summary>
        /// The same area as a SharedRect: x edges become Left/Right, y edges Top/Bottom.
        /// </summary>
        public static SharedRect ToSharedRect(this Rect rect)
        {
            return new SharedRect(rect.xMin, rect.xMax, rect.yMin, rect.yMax);
        }

        public static Rect ToRect(this SharedRect rect)
        {
            return Rect.MinMaxRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        /// <summary>
        /// Rounds outward to whole tiles, so every tile the rect touches stays inside it.
        /// </summary>
        public static SharedRect RoundRect(this SharedRect rect)
        {
            return new SharedRect(
                Mathf.Floor(rect.Left),
                Mathf.Ceil(rect.Right),
                Mathf.Floor(rect.Top),
                Mathf.Ceil(rect.Bottom));
        }

        public static void RoundRect(ref Rect rect)
        {
            rect = rect.ToSharedRect().RoundRect().ToRect();
        }

        /// <summary>
        /// In place, as the SharedRect overload: each side grows by the multiplier times the size.
        /// </summary>
        public static void ExpandRectMul(ref Rect rect, float mulWidth, float mulHeight)
        {
            rect = ExpandRectMul(rect.ToSharedRect(), mulWidth, mulHeight).ToRect();
        }
    }
}
