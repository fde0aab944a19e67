using Core;
using UnityEngine;

namespace QUATELOR.Common.Helpers
{
    /// <summary>
    /// Small helpers shared by the QUATELOR screens and widgets: the UI animation switch, the
    /// frame-rate unlock while something moves, render texture formats and keeping a widget inside
    /// an area.
    /// </summary>
    public static class QUATELORHelper
    {
        /// <summary>
        /// When false, screens, subscreens and panels show and hide at once instead of animating.
        /// </summary>
        public static bool AnimateUI = true;

        /// <summary>
        /// Lifts the frame-rate limit for a short while (the hardware module locks it again).
        /// </summary>
        public static void UnlockFps()
        {
            var application = MainApplication.Instance;
            if (application != null && application.MainHardware != null)
            {
                application.MainHardware.UnlockFps();
            }
        }

        /// <summary>
        /// The format asked for when the device supports it, else the default one.
        /// </summary>
        public static RenderTextureFormat GetSupportedFormat(RenderTextureFormat format)
        {
            return SystemInfo.SupportsRenderTextureFormat(format) ? format : RenderTextureFormat.Default;
        }

        /// <summary>
        /// Sets the colour of the widget; with keepAlpha the widget keeps its own alpha.
        /// </summary>
        public static void SetWidgetColor(this UIWidget widget, Color color, bool keepAlpha)
        {
            if (keepAlpha)
            {
                color.a = widget.color.a;
            }

            widget.color = color;
        }

        /// <summary>
        /// Moves target to the world position, then shifts it back so that the widget's world
        /// corners stay inside the area's world corners (bottom-left, top-left, top-right,
        /// bottom-right). A widget larger than the area is centred on it.
        /// </summary>
        public static void ClampWidgetPosition(UIWidget widget, Vector3 worldPosition, Vector3[] areaWorldCorners, Transform target)
        {
            target.position = worldPosition;
            var corners = widget.worldCorners;
            var offset = new Vector3(
                GetClampOffset(corners[0].x, corners[2].x, areaWorldCorners[0].x, areaWorldCorners[2].x),
                GetClampOffset(corners[0].y, corners[2].y, areaWorldCorners[0].y, areaWorldCorners[2].y),
                0f);
            target.position += offset;
        }

        /// <summary>
        /// Like ClampWidgetPosition, on the vertical axis only: target takes the y of the world
        /// position and keeps its x.
        /// </summary>
        public static void ClampWidgetPositionY(UIWidget widget, Vector3 worldPosition, Vector3[] areaWorldCorners, Transform target)
        {
            var position = target.position;
            position.y = worldPosition.y;
            target.position = position;
            var corners = widget.worldCorners;
            position.y += GetClampOffset(corners[0].y, corners[2].y, areaWorldCorners[0].y, areaWorldCorners[2].y);
            target.position = position;
        }

        private static float GetClampOffset(float min, float max, float areaMin, float areaMax)
        {
            if (max - min > areaMax - areaMin)
            {
                return (areaMin + areaMax) * 0.5f - (min + max) * 0.5f;
            }

            if (min < areaMin)
            {
                return areaMin - min;
            }

            return max > areaMax ? areaMax - max : 0f;
        }
    }
}
