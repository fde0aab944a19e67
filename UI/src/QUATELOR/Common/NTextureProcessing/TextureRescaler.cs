/*
 * Three public modes make a new RGBA32 texture of the requested size from a nine-slice source. The
 * point and bilinear modes share NineSliceRescale, which maps each target pixel centre back to the
 * source through MapToSource, once per axis. NineSliceRescaleAndCopyCorners instead samples the
 * whole image evenly and then overwrites the four corners through CopyBlock. All three match
 * RescalingMethod, so a caller can pass the mode as a value.
 */
using UnityEngine;

namespace QUATELOR.Common.NTextureProcessing
{
    /// <summary>
    /// Builds a new texture of a given size from a nine-slice source: the border (left, bottom,
    /// right, top, in source pixels) keeps its pixel size and the middle stretches. The source
    /// must be a readable Texture2D; anything else is returned as it is.
    /// </summary>
    public static class TextureRescaler
    {
        public delegate Texture RescalingMethod(Texture texture, int width, int height, Vector4 border);

        /// <summary>
        /// The whole image is scaled bilinearly, then the four corners are copied from the source
        /// pixel for pixel.
        /// </summary>
        public static Texture NineSliceRescaleAndCopyCorners(Texture texture, int width, int height, Vector4 border)
        {
            var source = texture as Texture2D;
            if (source == null || width <= 0 || height <= 0)
            {
                return texture;
            }

            var result = new Texture2D(width, height, TextureFormat.RGBA32, false);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Sampling at (x + 0.5) / width hits pixel centres; for a width of 4 the u
                    // values are 0.125, 0.375, 0.625 and 0.875.
                    result.SetPixel(x, y, source.GetPixelBilinear((x + 0.5f) / width, (y + 0.5f) / height));
                }
            }

            // Each border is cut to both the target and source size, so every CopyBlock below
            // reads and writes inside both textures; a fractional border is truncated by the int
            // cast.
            int left = Mathf.Min((int)border.x, Mathf.Min(width, source.width));
            int bottom = Mathf.Min((int)border.y, Mathf.Min(height, source.height));
            int right = Mathf.Min((int)border.z, Mathf.Min(width, source.width));
            int top = Mathf.Min((int)border.w, Mathf.Min(height, source.height));

            // Bottom-left, bottom-right, top-left, then top-right, each kept at the same offset
            // from its own edges in source and target.
            CopyBlock(source, result, 0, 0, 0, 0, left, bottom);
            CopyBlock(source, result, source.width - right, 0, width - right, 0, right, bottom);
            CopyBlock(source, result, 0, source.height - top, 0, height - top, left, top);
            CopyBlock(source, result, source.width - right, source.height - top, width - right, height - top, right, top);

            // Apply uploads the SetPixel changes; without it the texture would still show its old
            // pixels when drawn.
            result.Apply();
            return result;
        }

        public static Texture NineSlicePointRescale(Texture texture, int width, int height, Vector4 border)
        {
            return NineSliceRescale(texture, width, height, border, false);
        }

        public static Texture NineSliceBilinearRescale(Texture texture, int width, int height, Vector4 border)
        {
            return NineSliceRescale(texture, width, height, border, true);
        }

        private static Texture NineSliceRescale(Texture texture, int width, int height, Vector4 border, bool bilinear)
        {
            var source = texture as Texture2D;
            if (source == null || width <= 0 || height <= 0)
            {
                return texture;
            }

            var result = new Texture2D(width, height, TextureFormat.RGBA32, false);
            for (int y = 0; y < height; y++)
            {
                // The source row depends only on y, so it is mapped once per row.
                float sy = MapToSource(y, height, source.height, border.y, border.w);
                for (int x = 0; x < width; x++)
                {
                    float sx = MapToSource(x, width, source.width, border.x, border.z);
                    var color = bilinear
                        ? source.GetPixelBilinear(sx / source.width, sy / source.height)
                        : source.GetPixel((int)sx, (int)sy);
                    result.SetPixel(x, y, color);
                }
            }

            result.Apply();
            return result;
        }

        /// <summary>
        /// The source coordinate (pixel centre) for a target pixel along one axis: inside the
        /// borders 1:1, in the middle stretched linearly.
        /// </summary>
        private static float MapToSource(int target, int targetSize, int sourceSize, float lowBorder, float highBorder)
        {
            // Example, source 10, target 20, borders 2 and 2: target 0 gives 0.5; target 19 gives
            // 10 - 0.5 = 9.5; target 10 gives 2 + 8.5 * 6 / 16 = 5.1875.
            float targetCentre = target + 0.5f;
            if (targetCentre < lowBorder)
            {
                return targetCentre;
            }

            if (targetCentre >= targetSize - highBorder)
            {
                return sourceSize - (targetSize - targetCentre);
            }

            float targetMiddle = targetSize - lowBorder - highBorder;
            float sourceMiddle = sourceSize - lowBorder - highBorder;
            if (targetMiddle <= 0f)
            {
                return lowBorder;
            }

            return lowBorder + (targetCentre - lowBorder) * sourceMiddle / targetMiddle;
        }

        private static void CopyBlock(Texture2D source, Texture2D target, int sx, int sy, int tx, int ty, int w, int h)
        {
            // A zero border gives an empty block, which is skipped without reading the source.
            if (w <= 0 || h <= 0)
            {
                return;
            }

            target.SetPixels(tx, ty, w, h, source.GetPixels(sx, sy, w, h));
        }
    }
}
