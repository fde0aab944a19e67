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
    }
}
