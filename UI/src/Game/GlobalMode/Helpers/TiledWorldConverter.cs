/*
 * Converts between tiled map coordinates and Unity world coordinates, which differ only in the
 * sign of Y. X passes through unchanged, Y is negated, and ConvertToTiledFrom applies the same
 * flip back. The screen and viewport conversions go to world space first and then use the given
 * camera.
 */
using UnityEngine;

namespace Game.GlobalMode.Helpers
{
    public static class TiledWorldConverter
    {
        public static float ConvertToWorldXFrom(float tiledX)
        {
            return tiledX;
        }

        public static float ConvertToWorldYFrom(float tiledY)
        {
            return -tiledY;
        }

        public static Vector2 ConvertToWorldFrom(Vector2 tiledPosition)
        {
            return new Vector2(ConvertToWorldXFrom(tiledPosition.x), ConvertToWorldYFrom(tiledPosition.y));
        }

        public static Vector3 ConvertToWorldFrom(Vector3 tiledPosition)
        {
            var result = ConvertToWorldFrom(new Vector2(tiledPosition.x, tiledPosition.y));
            return new Vector3(result.x, result.y, tiledPosition.z);
        }

        /// <summary>
        /// Only the rect's position is flipped; width and height are kept. Example: a tiled rect at
        /// (2,3) of size 4x5 becomes a world rect at (2,-3) of size 4x5.
        /// </summary>
        public static Rect ConvertToWorldFrom(Rect tiledRect)
        {
            Vector2 position = ConvertToWorldFrom(tiledRect.position);
            return new Rect(position.x, position.y, tiledRect.width, tiledRect.height);
        }

        public static Vector2 ConvertToScreenFrom(Vector2 tiledPosition, Camera camera)
        {
            // The world Vector2 is widened with z = 0 for the camera call, and the screen depth is
            // dropped when the result is narrowed back to a Vector2.
            Vector2 worldPosition = ConvertToWorldFrom(tiledPosition);

            return camera.WorldToScreenPoint(worldPosition);
        }

        public static Vector3 ConvertToViewportFrom(Vector2 tiledPosition, Camera camera)
        {
            Vector2 worldPosition = ConvertToWorldFrom(tiledPosition);

            // The returned Vector3 keeps the viewport z value, which is the depth from the camera.
            return camera.WorldToViewportPoint(worldPosition);
        }

        public static Vector2 ConvertToTiledFrom(Vector2 worldPosition)
        {
            return new Vector2(worldPosition.x, -worldPosition.y);
        }
    }
}
