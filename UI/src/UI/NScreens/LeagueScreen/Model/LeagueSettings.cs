/*
 * Holds league screen constants and per-level colour palettes. The nested Colors class defines
 * seven per-level tables of hex colours. Its static constructor then combines one entry from each
 * table into a LeagueColors value for every LeagueLevel enum member, keyed by the level's integer
 * id. GetLeagueColors looks up that combined table by id or by level, and the id conversions are
 * plain casts between the enum and its integer value.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Common.Helpers.NConstants;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Model
{
    public static class LeagueSettings
    {
        /// <summary>
        /// Fallback colour for rating labels whose position has no entry in Colors.RatingText,
        /// which means any position after the first three.
        /// </summary>
        public static readonly Color DefaultRatingColor = NColoursHelper.HexToColor("679ada");

        public static readonly List<LeagueLevel> TopLeagues = new List<LeagueLevel>
        {
            LeagueLevel.Gold,
            LeagueLevel.Platinum,
            LeagueLevel.Diamond
        };

        public const int RatingListPageSize = 500;
        public const int CustomSeparatorIndex = 10;
        public const int SeparatorInterval = 50;
        public const int TopPlayersCount = 3;
        public const int LeaguesCount = 5;
        public const int CorporationRanksCount = 10;
        public const LeagueLevel DefaultLeagueLevel = LeagueLevel.Diamond;
        public const string LeagueSystemHelpshiftKey = "1";
        public const string PlayerLeaguesKey = "leaguessystem_screen_header_players";
        public const string CorporationLeaguesKey = "leaguessystem_screen_header_corporations";

        public static class Colors
        {
            /// <summary>
            /// Every table must hold a key for each LeagueLevel value, including None, because the
            /// static constructor indexes all seven tables for every enum member. A missing key
            /// throws KeyNotFoundException there, which surfaces as TypeInitializationException on
            /// first use of Colors.
            /// </summary>
            public static readonly Dictionary<LeagueLevel, Color> Text = new Dictionary<LeagueLevel, Color>
            {
                {LeagueLevel.Blue, HexToColor("679ada")},
                {LeagueLevel.Bronze, HexToColor("c67e61")},
                {LeagueLevel.Silver, HexToColor("d3d3d3")},
                {LeagueLevel.Gold, HexToColor("ffe155")},
                {LeagueLevel.Platinum, HexToColor("a86eff")},
                {LeagueLevel.Diamond, HexToColor("55e9ff")},
                {LeagueLevel.None, HexToColor("679ada")}
            };

            public static readonly Dictionary<LeagueLevel, Color> TextSubtitle = new Dictionary<LeagueLevel, Color>
            {
                {LeagueLevel.Blue, HexToColor("679ada")},
                {LeagueLevel.Bronze, HexToColor("c67e61")},
                {LeagueLevel.Silver, HexToColor("d3d3d3")},
                {LeagueLevel.Gold, HexToColor("ffe155")},
                {LeagueLevel.Platinum, HexToColor("a86eff")},
                {LeagueLevel.Diamond, HexToColor("55e9ff")},
                {LeagueLevel.None, HexToColor("679ada")}
            };

            public static readonly Dictionary<LeagueLevel, Color> TextTopGradient = new Dictionary<LeagueLevel, Color>
            {
                {LeagueLevel.Blue, HexToColor("ffdacc")},
                {LeagueLevel.Bronze, HexToColor("ffdacc")},
                {LeagueLevel.Silver, HexToColor("ffffff")},
                {LeagueLevel.Gold, HexToColor("fffb93")},
                {LeagueLevel.Platinum, HexToColor("f6dfff")},
                {LeagueLevel.Diamond, HexToColor("a5f3ff")},
                {LeagueLevel.None, HexToColor("ffdacc")}
            };

            public static readonly Dictionary<LeagueLevel, Color> BackgroundGradient = new Dictionary<LeagueLevel, Color>
            {
                {LeagueLevel.Blue, HexToColor("0072ff")},
                {LeagueLevel.Bronze, HexToColor("ff5a00")},
                {LeagueLevel.Silver, HexToColor("bfcdd2")},
                {LeagueLevel.Gold, HexToColor("ffba00")},
                {LeagueLevel.Platinum, HexToColor("ff00fc")},
                {LeagueLevel.Diamond, HexToColor("008aff")},
                {LeagueLevel.None, HexToColor("0072ff")}
            };

            public static readonly Dictionary<LeagueLevel, Color> Frame = new Dictionary<LeagueLevel, Color>
            {
                {LeagueLevel.Blue, HexToColor("ff5a00")},
                {LeagueLevel.Bronze, HexToColor("ff5a00")},
                {LeagueLevel.Silver, HexToColor("bfcdd2")},
                {LeagueLevel.Gold, HexToColor("ffe850")},
                {LeagueLevel.Platinum, HexToColor("b750ff")},
                {LeagueLevel.Diamond, HexToColor("50ecff")},
                {LeagueLevel.None, HexToColor("ff5a00")}
            };

            public static readonly Dictionary<LeagueLevel, Color> Lights = new Dictionary<LeagueLevel, Color>
            {
                {LeagueLevel.Blue, HexToColor("ffbc8b")},
                {LeagueLevel.Bronze, HexToColor("ffbc8b")},
                {LeagueLevel.Silver, HexToColor("6fc3ff")},
                {LeagueLevel.Gold, HexToColor("ffcc00")},
                {LeagueLevel.Platinum, HexToColor("a86eff")},
                {LeagueLevel.Diamond, HexToColor("00f0ff")},
                {LeagueLevel.None, HexToColor("ffbc8b")}
            };

            public static readonly Dictionary<LeagueLevel, Color> Grid = new Dictionary<LeagueLevel, Color>
            {
                {LeagueLevel.Blue, HexToColor("ffe0cf")},
                {LeagueLevel.Bronze, HexToColor("ffe0cf")},
                {LeagueLevel.Silver, HexToColor("c8f8ff")},
                {LeagueLevel.Gold, HexToColor("ffde00")},
                {LeagueLevel.Platinum, HexToColor("a86eff")},
                {LeagueLevel.Diamond, HexToColor("00f0ff")},
                {LeagueLevel.None, HexToColor("ffe0cf")}
            };

            /// <summary>
            /// Keyed by zero-based rating position rather than by league level: positions 0, 1 and
            /// 2 (shown as "1.", "2." and "3.") get their own colours, and other positions fall
            /// back to DefaultRatingColor in the item view model.
            /// </summary>
            public static readonly Dictionary<int, Color> RatingText = new Dictionary<int, Color>
            {
                {0, HexToColor("ffffff")},
                {1, HexToColor("fff4c2")},
                {2, HexToColor("f9d45c")}
            };

            /// <summary>
            /// Built once in the static constructor and keyed by LeagueLevelToId, so integer ids
            /// can be looked up directly.
            /// </summary>
            public static readonly Dictionary<int, LeagueColors> LeaguesColors;

            static Colors()
            {
                LeaguesColors = new Dictionary<int, LeagueColors>();
                // Enum.GetValues yields every defined member, so adding a LeagueLevel member
                // requires adding it to all seven tables above; two members sharing one underlying
                // value would make Add throw on the duplicate key.
                foreach (LeagueLevel leagueLevel in Enum.GetValues(typeof(LeagueLevel)))
                {
                    var colors = new LeagueColors(Text[leagueLevel], TextSubtitle[leagueLevel],
                        TextTopGradient[leagueLevel],
                        BackgroundGradient[leagueLevel], Frame[leagueLevel], Lights[leagueLevel], Grid[leagueLevel]);
                    LeaguesColors.Add(LeagueLevelToId(leagueLevel), colors);
                }
            }

            /// <summary>
            /// Returns the Blue entry; because LeagueColors is a struct, callers get a copy, and
            /// edits to it leave the table unchanged.
            /// </summary>
            public static LeagueColors OutOfLeagueColors
            {
                get { return GetLeagueColors(LeagueLevel.Blue); }
            }

            private static Color HexToColor(string colorHex)
            {
                return NColoursHelper.HexToColor(colorHex);
            }
        }

        public static int LeagueLevelToId(LeagueLevel leagueLevel)
        {
            // A plain cast, so ids equal the enum's underlying values; LeagueIdToLevel below
            // reverses it.
            return (int)leagueLevel;
        }

        public static LeagueLevel LeagueIdToLevel(int leagueId)
        {
            // No range check is made, so an out-of-range id yields an undefined enum value rather
            // than an error.
            return (LeagueLevel)leagueId;
        }

        /// <summary>
        /// Mutable value type bundling one colour per visual role; each lookup returns a copy.
        /// </summary>
        public struct LeagueColors
        {
            public Color Text;
            public Color TextSubtitle;
            public Color TextTopGradient;
            public Color BackgroundGradient;
            public Color Frame;
            public Color Lights;
            public Color Grid;

            public LeagueColors(Color text, Color textSubtitle, Color textTopGradient, Color backgroundGradient,
                                Color frame, Color lights, Color grid)
            {
                Text = text;
                TextSubtitle = textSubtitle;
                TextTopGradient = textTopGradient;
                BackgroundGradient = backgroundGradient;
                Frame = frame;
                Lights = lights;
                Grid = grid;
            }
        }

        public static LeagueColors GetLeagueColors(int leagueId)
        {
            // Throws KeyNotFoundException for an id that matches no LeagueLevel member, such as an
            // id past the last enum value.
            return Colors.LeaguesColors[leagueId];
        }

        public static LeagueColors GetLeagueColors(LeagueLevel leagueLevel)
        {
            return Colors.LeaguesColors[LeagueLevelToId(leagueLevel)];
        }
    }
}
