/*
 * Containment tests and rectangle resizing for map coordinates. The Contains overloads for
 * entities and planet ids use strict comparisons, so a point lying exactly on an edge counts as
 * outside; the Vector2 overload defers to Rect.Contains instead. ScaleRect grows a SharedRect
 * about its centre by a factor, while ExpandRectMul pushes each side out by a fraction of the
 * rect's size.
 */
using JetBrains.Annotations;
using SA.Common.Misc;
using SA.Shared.Logic.Transferable.MapLogic;
using UnityEngine;

namespace Game.GlobalMode.Helpers
{
    using SA.Shared.Logic.Modules.World.GalaxyLogic;


    public static partial class MapUtils
    {
        /// <summary>
        /// Passing by ref avoids copying the Rect; the result matches the by-value overload below.
        /// </summary>
        public static bool Contains(ref Rect rect, IEntity entity)
        {
            SharedVec2 pos = entity.Position;
            return rect.xMin < pos.X && rect.xMax > pos.X && rect.yMin < pos.Y && rect.yMax > pos.Y;
        }

        public static bool Contains(Rect rect, IEntity entity)
        {
            SharedVec2 pos = entity.Position;
            return rect.xMin < pos.X && rect.xMax > pos.X && rect.yMin < pos.Y && rect.yMax > pos.Y;
        }

        public static bool Contains(ref Rect rect, PlanetId planetId)
        {
            return rect.xMin < planetId.X && rect.xMax > planetId.X && rect.yMin < planetId.Y && rect.yMax > planetId.Y;
        }

        public static bool Contains(Rect rect, Vector2 tiledPos)
        {
            return rect.Contains(tiledPos);
        }

        /// <summary>
        /// Each side moves out by the full width or height times the multiplier, so the size grows
        /// by twice the multiplier: a width of 10 with mulWidth 0.5 becomes 20.
        /// </summary>
        public static SharedRect ExpandRectMul(SharedRect rect, float mulWidth, float mulHeight)
        {
            var result = new SharedRect(
                rect.Left - (rect.Width * mulWidth),
                rect.Right + (rect.Width * mulWidth),
                rect.Top - (rect.Height * mulHeight),
                rect.Bottom + (rect.Height * mulHeight));

            return result;
        }

        /// <summary>
        /// Half of the added size goes to each side, keeping the centre fixed. A width of 10 with
        /// widthKoef 1.5 gains 2.5 per side and becomes 15; a factor below 1 shrinks the rect.
        /// </summary>
        public static SharedRect ScaleRect(SharedRect rect, float widthKoef, float heightKoef)
        {
            float addWidth = ((rect.Width * widthKoef) - rect.Width) / 2;
            float addHeight = ((rect.Height * heightKoef) - rect.Height) / 2;

            var result = new SharedRect(
                rect.Left - addWidth,
                rect.Right + addWidth,
                rect.Top - addHeight,
                rect.Bottom + addHeight);

            return result;
        }

        public static SharedRect ScaleRect(SharedRect rect, float koef)
        {
            return ScaleRect(rect, koef, koef);
        }

        /// <summary>
        /// Scales the Rect in place, using the same factor for width and height.
        /// </summary>
        public static void ScaleRect(ref Rect rect, float koef)
        {
            ScaleRect(ref rect, koef, koef);
        }
    }
}
