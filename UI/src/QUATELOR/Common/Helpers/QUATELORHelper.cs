using UnityEngine;

namespace QUATELOR.Common.Helpers
{
    /// <summary>
    /// Small UI helpers shared by screens and widgets: the global switch for UI animations,
    /// keeping a widget inside a panel, tinting widgets, the render texture format to use, and
    /// unlocking the frame rate while the user interacts.
    /// </summary>
    public static class QUATELORHelper
    {
        /// <summary>
        /// When false, screens and widgets switch states instantly instead of animating.
        /// </summary>
        public static bool AnimateUI { get; set; } = true;

        /// <summary>
        /// Raises the frame rate for a short while (the hardware module restores it afterwards).
        /// </summary>
        public static void UnlockFps()
        {
            var application = Core.MainApplication.Instance;
            if (application != null && application.MainHardware != null)
            {
                application.MainHardware.UnlockFps();
            }
        }

        /// <summary>
        /// The requested format when the device supports it, otherwise the default one.
        /// </summary>
        public static RenderTextureFormat GetSupportedFormat(RenderTextureFormat format)
        {
            return SystemInfo.SupportsRenderTextureFormat(format) ? format : RenderTextureFormat.Default;
        }

        /// <summary>
        /// Sets the widget's colour; with keepAlpha its current alpha stays.
        /// </summary>
        public static void SetWidgetColor(this UIWidget widget, Color color, bool keepAlpha)
        {
            if (widget == null)
            {
                return;
            }

            if (keepAlpha)
            {
                color.a = widget.color.a;
            }

            widget.color = color;
        }

        /// <summary>
        /// Moves target to the world position, pushed inward so the widget stays inside the area
        /// given by its world corners (bottom-left, top-left, top-right, bottom-right).
        /// </summary>
        public static void ClampWidgetPosition(UIWidget widget, Vector3 worldPosition, Vector3[] areaCorners, Transform target)
        {
            Place(widget, worldPosition, areaCorners, target, true);
        }

        /// <summary>
        /// The same, but only the vertical position follows worldPosition; x stays where it is.
        /// </summary>
        public static void ClampWidgetPositionY(UIWidget widget, Vector3 worldPosition, Vector3[] areaCorners, Transform target)
        {
            Place(widget, worldPosition, areaCorners, target, false);
        }

        private static void Place(UIWidget widget, Vector3 worldPosition, Vector3[] areaCorners, Transform target, bool moveX)
        {
            if (widget == null || target == null)
            {
                return;
            }

            var position = target.position;
            if (moveX)
            {
                position.x = worldPosition.x;
            }
            position.y = worldPosition.y;

            if (areaCorners != null && areaCorners.Length >= 3)
            {
                var corners = widget.worldCorners;
                var current = target.position;
                var minOffset = corners[0] - current;
                var maxOffset = corners[2] - current;
                var areaMin = areaCorners[0];
                var areaMax = areaCorners[2];

                if (moveX)
                {
                    position.x = ClampAxis(position.x, areaMin.x - minOffset.x, areaMax.x - maxOffset.x);
                }
                position.y = ClampAxis(position.y, areaMin.y - minOffset.y, areaMax.y - maxOffset.y);
            }

            target.position = position;
        }

        /// <summary>
        /// When the widget is larger than the area, it is centred in it.
        /// </summary>
        private static float ClampAxis(float value, float min, float max)
        {
            return min <= max ? Mathf.Clamp(value, min, max) : (min + max) * 0.5f;
        }
    }
}
