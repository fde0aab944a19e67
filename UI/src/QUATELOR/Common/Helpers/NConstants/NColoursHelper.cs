/*
 * Maps ColourCode values to hex strings and converts between hex and Unity Color in both
 * directions. The hex text is used both for Color values and inside NGUI "[rrggbb]" tags. The
 * public Color fields and grade tables are built once when the type initializes, by parsing hex
 * through HexToColor, which turns any malformed string into white instead of throwing.
 * ColourHex(ColourCode) is the single lookup that Colour and ColourTag both go through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

namespace QUATELOR.Common.Helpers.NConstants
{
    /// <summary>
    /// The UI palette: the colour of every <see cref="ColourCode"/>, NGUI colour markup ("[rrggbb]" ... "[-]"),
    /// hex conversion, and the named colours of widgets (values, progress bars, item frames by grade...).
    /// </summary>
    public static class NColoursHelper
    {
        /// <summary>
        /// Six-digit entries are opaque, and eight-digit ones carry alpha in their last two digits.
        /// Several codes share one value, and codes missing here fall back to white.
        /// </summary>
        private static readonly Dictionary<ColourCode, string> Palette = new Dictionary<ColourCode, string>
        {
            { ColourCode.White, "ffffff" },
            { ColourCode.TextGray, "8c96a5" },
            { ColourCode.TextGreen, "3dde5b" },
            { ColourCode.TextRed, "ff0036" },
            { ColourCode.TextBlue, "a1cbff" },
            { ColourCode.TextBlueTransparent, "a1cbff80" },
            { ColourCode.TextCoffee, "c8a46e" },
            { ColourCode.TextDarkBlue, "427cc4" },
            { ColourCode.TextLightGreen, "9bff9b" },
            { ColourCode.TextLightBlue, "cfe4ff" },
            { ColourCode.TextLightCoffee, "e6cfa6" },
            { ColourCode.UIRed, "e0243c" },
            { ColourCode.UIYellow, "fffd68" },
            { ColourCode.UIBlue, "679ada" },
            { ColourCode.UIDarkBlue, "1e3a5f" },
            { ColourCode.UIGreen, "2fbf4a" },
            { ColourCode.UIPurple, "a45ee5" },
            { ColourCode.UIGray, "5a6473" },
            { ColourCode.UIBlackPanel, "0b0f16e6" },
            { ColourCode.HighlightGreen, "00ff12" },
            { ColourCode.HighlightRed, "ff0036" },
            { ColourCode.TextRankBlue, "679ada" },
            { ColourCode.TextRankSilver, "d8dde6" },
            { ColourCode.TextRankGold, "ffd24a" },
            { ColourCode.TextTwcBlueDarker, "2f6fb5" },
            { ColourCode.TextTwcBlueLighter, "8fc3ff" },
            { ColourCode.TextTwcRed, "ff4a5e" },
            { ColourCode.TextYellow, "ffd24a" },
            { ColourCode.MapAlly, "3dde5b" },
            { ColourCode.MapPlayer, "a1cbff" },
            { ColourCode.MapEnemy, "ff0036" },
            { ColourCode.NPCMetal, "b8c4d6" },
            { ColourCode.NPCPolymer, "ffb13d" },
            { ColourCode.NPCAntimatter, "b46cff" },
            { ColourCode.LockedShip, "5a6473" },
            { ColourCode.TextEnoughResources, "3dde5b" },
        };

        /// <summary>
        /// Static fields initialize in textual order after Palette. They depend only on HexToColor,
        /// which reads no other field, so their order does not matter.
        /// </summary>
        public static readonly Color ValueNormalColor = HexToColor("a1cbff");
        public static readonly Color ValueOverflowColor = HexToColor("ff0036");
        public static readonly Color ResourceValueNormalColor = HexToColor("ffffff");

        public static readonly Color ProgressbarBackgroundNormalColor = HexToColor("1e3a5f");
        public static readonly Color ProgressbarBackgroundOverflowColor = HexToColor("5f1e28");
        public static readonly Color ProgressbarForegroundNormalColor = HexToColor("679ada");
        public static readonly Color ProgressbarForegroundOverflowColor = HexToColor("ff0036");

        public static readonly Color ValueRapidFireBonusColor = HexToColor("3dde5b");
        public static readonly Color UnitRapidFireBonusColor = HexToColor("9bff9b");
        public static readonly Color ValueRapidFireVulnerabilityColor = HexToColor("ff0036");
        public static readonly Color UnitRapidFireVulnerabilityColor = HexToColor("ff4a5e");

        public static readonly Color TargetLabelNormalColor = HexToColor("a1cbff");
        public static readonly Color TargetLabelBackgroundNormalColor = HexToColor("1e3a5f");
        public static readonly Color TargetLabelReinforceColor = HexToColor("3dde5b");
        public static readonly Color TargetLabelBackgroundReinforceColor = HexToColor("1e5f2a");

        public static readonly Color ReportNormalBackgroundColor = HexToColor("1e3a5fcc");
        public static readonly Color ReportEmptyBackgroundColor = HexToColor("5a647366");

        public static readonly Color PremiumFrameColor = HexToColor("ffd24a");
        public static readonly Color PremiumFontColor = HexToColor("ffe9a6");
        public static readonly Color PremiumFontOutlineColor = HexToColor("6b4a00");

        public static readonly Color UnitFrameColor = HexToColor("679ada");
        public static readonly Color UnitFontColor = HexToColor("cfe4ff");
        public static readonly Color UnitFontOutlineColor = HexToColor("0b1f3a");

        /// <summary>
        /// Arguments are positional: None, NoGrade, Common, Uncommon, Rare, Epic, Legendary. A
        /// grade not listed in ByGrade has no entry, so the indexer throws KeyNotFoundException for
        /// it.
        /// </summary>
        public static readonly Dictionary<ItemGrade, Color> ItemFrameColors = ByGrade("8c96a5", "8c96a5", "d8dde6", "3dde5b", "4aa3ff", "b46cff", "ffb13d");
        public static readonly Dictionary<ItemGrade, Color> ItemFontColors = ByGrade("ffffff", "ffffff", "ffffff", "c9ffd2", "cfe4ff", "ead5ff", "ffe3b8");
        public static readonly Dictionary<ItemGrade, Color> ItemFontOutlineColors = ByGrade("1b1f26", "1b1f26", "1b1f26", "0d3b16", "0b1f3a", "2c0f4a", "4a2a00");

        public static Color Colour(ColourCode code)
        {
            // An unknown code yields white through ColourHex's fallback.
            return HexToColor(ColourHex(code));
        }

        /// <summary>
        /// The code's colour as hex ("rrggbb" or "rrggbbaa"); an unknown code is white.
        /// </summary>
        public static string ColourHex(ColourCode code)
        {
            string hex;
            return Palette.TryGetValue(code, out hex) ? hex : "ffffff";
        }

        public static string ColourHex(Color color)
        {
            // Same as ColorToHex; the overload lets callers pass either a code or a colour.
            return ColorToHex(color);
        }

        /// <summary>
        /// NGUI markup that starts text in the code's colour; close it with "[-]".
        /// </summary>
        public static string ColourTag(ColourCode code)
        {
            // A code mapped to "3dde5b" gives "[3dde5b]".
            return "[" + ColourHex(code) + "]";
        }

        public static string ColourTag(Color color)
        {
            // A colour with less than full alpha gives an eight-digit tag.
            return "[" + ColorToHex(color) + "]";
        }

        /// <summary>
        /// "rrggbb", or "rrggbbaa" when the colour is not opaque.
        /// </summary>
        public static string ColorToHex(Color color)
        {
            // Each channel is rounded to a byte, so 0.5 becomes 128 and is written "80".
            var hex = ToByte(color.r).ToString("x2") + ToByte(color.g).ToString("x2") + ToByte(color.b).ToString("x2");
            var alpha = ToByte(color.a);
            // Full alpha is left off, so "a1cbff" read by HexToColor comes back as "a1cbff", and
            // "a1cbff80" comes back as "a1cbff80".
            return alpha == 255 ? hex : hex + alpha.ToString("x2");
        }

        /// <summary>
        /// Reads "rrggbb" or "rrggbbaa" (a leading '#' is allowed); anything else gives white.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return Color.white;
            }

            // Every leading '#' is removed, so "##ffffff" parses too.
            hex = hex.TrimStart('#');
            // Lengths other than 6 or 8 after trimming give white, so a shorthand such as "fff" is
            // not read.
            if (hex.Length != 6 && hex.Length != 8)
            {
                return Color.white;
            }

            try
            {
                // HexNumber rejects non-hex characters with a FormatException, which is caught
                // below; two hex digits can never exceed a byte.
                var r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
                var g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
                var b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
                // Six-digit input is treated as fully opaque.
                var a = hex.Length == 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
                // Each byte is divided by 255, so "80" gives 128/255, about 0.502.
                return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
            }
            catch (FormatException)
            {
                return Color.white;
            }
        }

        private static byte ToByte(float channel)
        {
            // Channels above 1 or below 0 are clamped, so an HDR red of 1.5 writes "ff".
            return (byte)Mathf.Clamp(Mathf.RoundToInt(channel * 255f), 0, 255);
        }

        /// <summary>
        /// Each hex string is parsed once here, and a malformed one gives white for that grade.
        /// </summary>
        private static Dictionary<ItemGrade, Color> ByGrade(string none, string noGrade, string common, string uncommon, string rare, string epic, string legendary)
        {
            return new Dictionary<ItemGrade, Color>
            {
                { ItemGrade.None, HexToColor(none) },
                { ItemGrade.NoGrade, HexToColor(noGrade) },
                { ItemGrade.Common, HexToColor(common) },
                { ItemGrade.Uncommon, HexToColor(uncommon) },
                { ItemGrade.Rare, HexToColor(rare) },
                { ItemGrade.Epic, HexToColor(epic) },
                { ItemGrade.Legendary, HexToColor(legendary) },
            };
        }
    }
}
