/*
 * Converts colours between the shared byte-based colour type and Unity's float Color, and formats
 * a corporation flag's colours and sprite offsets as multi-line text.
 */
using System;
using SA.Shared.Logic.Storable.Corporations;
using UnityEngine;

namespace Client.Helpers
{
    public static class SharedSpriteHelper
    {
        public static Color SharedToColor(SharedColor color)
        {
            // Each 0–255 channel is divided by 255, so 255 becomes 1.0 and 128 becomes about
            // 0.502.
            return new Color(color.R/255f, color.G/255f, color.B/255f, color.A/255f);
        }

        public static SharedColor ColorToShared(Color color)
        {
            // The byte cast truncates instead of rounding, so 0.5 × 255 = 127.5 becomes 127 and a
            // round trip can drop a channel by one step.
            return new SharedColor((byte)(color.r*255f), (byte)(color.g*255f), (byte)(color.b*255f), (byte)(color.a*255f));
        }

        public static string ToString(CorporationFlag flag)
        {
            // The flag colour comes first, then the foreground and background sprites, each with
            // its colour and offsets, and every line ends with a newline.
            string str = String.Empty;
            str += "Color : " + SharedToColor(flag.Color) + "\n";
            str += "Sprite 1 Color : " + SharedToColor(flag.Foreground.Color) + "\n";
            str += "Sprite Logo X : " + flag.Foreground.OffsetX + "\n";
            str += "Sprite Logo Y : " + flag.Foreground.OffsetY + "\n";
            str += "Sprite 2 Color : " + SharedToColor(flag.Background.Color) + "\n";
            str += "Sprite Substrate X : " + flag.Background.OffsetX + "\n";
            str += "Sprite Substrate Y : " + flag.Background.OffsetY + "\n";
            return str;
        }
    }
}
