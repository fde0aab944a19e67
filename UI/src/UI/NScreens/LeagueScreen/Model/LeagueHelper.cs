/*
 * Looks up league settings, chest rewards and icon names, and converts between list row indexes
 * and league rating indexes. LeagueHelper reads LeaguesParams for user or corporation leagues,
 * checks whether the player may open a corporate chest, and builds sprite names.
 * LeagueIndexConverter follows the row layout that LeagueEntityInfoProvider builds, with a
 * separator after rating 10 and after every 50 ratings. Row indexes therefore run ahead of rating
 * indexes by the number of separators before them.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using System;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using UnityEngine;
using static UI.Helpers.IconsHelper;

namespace UI.NScreens.LeagueScreen.Model
{
    public static class LeagueHelper
    {
        public static LeagueParam GetUserLeague(int leagueId)
        {
            return LeaguesParams.Instance.UserLeagues.FirstOrDefault(l => l.Id == leagueId);
        }

        public static LeagueParam GetCorporationLeague(int leagueId)
        {
            return LeaguesParams.Instance.CorporationLeagues.FirstOrDefault(l => l.Id == leagueId);
        }

        public static LeagueParam GetLeagueParams(LeagueType leagueType, LeagueLevel leagueLevel)
        {
            LeagueParam current;

            if (leagueType == LeagueType.Users)
            {
                current = LeaguesParams.Instance.GetUserLeagueParams((int) leagueLevel);
            }
            else
            {
                current = LeaguesParams.Instance.GetCorporationLeagueParams((int) leagueLevel);
            }

            return current;
        }

        /// <summary>
        /// Returns null when the level's rewards hold no custom chest.
        /// </summary>
        public static CustomChestItemInfo GetLeagueChestInfo(LeagueType leagueType, LeagueLevel leagueLevel)
        {
            var info = GetLeagueParams(leagueType, leagueLevel);
            var chestInfo =
                (CustomChestItemInfo) info.Reward.FirstOrDefault(item => item is CustomChestItemInfo);
            return chestInfo;
        }

        /// <summary>
        /// Searches corporation league levels 1 to 5 in order and returns the first reward whose Id
        /// matches the chest parameters, or null.
        /// </summary>
        public static ItemInfo GetCorporationChestInfo(GameParameters.ItemParams chestParams)
        {
            for (var i = 1; i <= 5; ++i)
            {
                var leagueLevel = (LeagueLevel) i;
                var info = GetLeagueParams(LeagueType.Corporations, leagueLevel);
                var chestInfo = info.Reward.FirstOrDefault(item => item.Id == chestParams.Id);
                if (chestInfo != null)
                {
                    return chestInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// The checks run in order. A non-corporate chest can be opened, and so can one with a
        /// negative required rank. A player outside any corporation cannot open it. Otherwise the
        /// player's efficiency tier must reach the chest rank.
        /// </summary>
        public static bool CanOpenChest(CustomChestItem chest)
        {
            var user = GameClient.Instance.User;

            var requiredRank = GetRequiredChestRank(chest);

            if (!chest.IsCorporate)
            {
                return true;
            }

            if (requiredRank < 0)
            {
                return true;
            }

            if (!user.Corporations.InCorporation)
            {
                return false;
            }

            var userRank = user.Context.CorporationMemberInfoProvider.GetInfo(user.Id).EfficiencyTier;
            
            return userRank >= requiredRank;
        }

        /// <summary>
        /// A null chest gives -1, which CanOpenChest treats as no rank requirement.
        /// </summary>
        public static int GetRequiredChestRank(CustomChestItem chest)
        {
            return chest != null ? chest.Rank : -1;
        }

        /// <summary>
        /// Reverses the scale: rank 1 shows as 10 and rank 10 as 1.
        /// </summary>
        public static int GetDisplayRank(int realRank)
        {
            return 11 - realRank;
        }

        /// <summary>
        /// Example: corporate, league name Gold and Large give common_icon_corp_league_logo_gold_L.
        /// Small and Default share the s suffix, and any other size throws.
        /// </summary>
        public static string GetLeagueIconSprite(this LeagueParam leagueParams, bool isCorporate, SpriteSizeType spriteSize)
        {
            string size;
            switch (spriteSize)
            {
                case SpriteSizeType.XSmall:
                    size = "XS";
                    break;
                case SpriteSizeType.Small:
                case SpriteSizeType.Default:
                    size = "s";
                    break;
                case SpriteSizeType.Large:
                    size = "L";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("spriteSize", spriteSize, null);
            }

            var name = string.Format("common_icon_{0}_league_logo_{1}_{2}",
                isCorporate ? "corp" : "user",
                leagueParams.LeagueName.ToLower(),
                size);

            return name;
        }
    }

    /// <summary>
    /// Real indexes are rows in the shown list, separators included; rating indexes count only
    /// entities. The load offset is the rating index where the loaded page starts, and the display
    /// offset shifts rows further.
    /// </summary>
    public class LeagueIndexConverter
    {
        private int _loadOffset;
        private int _displayOffset;

        /// <summary>
        /// A page loaded from a positive offset ignores displayOffset.
        /// </summary>
        public LeagueIndexConverter(int displayOffset, int loadOffset)
        {
            _loadOffset = loadOffset;
            if (_loadOffset > 0)
            {
                _displayOffset = 0;
            }
            else
            {
                _displayOffset = displayOffset;
            }
        }

        /// <summary>
        /// Counts separators up to this row, including the one after rating 10, subtracts those
        /// that fall before the load offset, and takes them off the row index. Example with both
        /// offsets 0: row 52 has two separators before it, which gives rating 50.
        /// </summary>
        public int GetRatingIndex(int realIndex)
        {
            var actualIndex = GetRealIndexWithOffsets(realIndex);
            var actualSeparatorCount = GetSeparatorsCount(actualIndex, true);
            var loadedSeparatorsCount = actualSeparatorCount - GetSeparatorsForRatingIndex(_loadOffset);
            var ratingIndex = realIndex - loadedSeparatorsCount  + _displayOffset;
            return ratingIndex;
        }

        /// <summary>
        /// The inverse of GetRatingIndex. It adds the separators up to the rating, subtracts the
        /// load offset together with its separators, and clamps the result at 0. Example: rating 50
        /// with both offsets 0 gives 50 + 2 = row 52.
        /// </summary>
        public int GetRealIndex(int actualRatingIndex)
        {
            var actualSeparatorsCount = actualRatingIndex + GetSeparatorsForRatingIndex(actualRatingIndex);
            var loadOffset = _loadOffset + GetSeparatorsForRatingIndex(_loadOffset);
            var res = actualSeparatorsCount - loadOffset;
            return Mathf.Max(res - _displayOffset, 0);
        }

        /// <summary>
        /// In the absolute layout, row 10 is the custom separator. Past it, that separator is set
        /// aside, and a row is a standard separator when the number of rows up to and including it
        /// is a positive multiple of 51. Example: rows 51 and 102 are separators, but row 61 is
        /// not.
        /// </summary>
        public bool IsSeparator(int realIndex)
        {
            var offsetRealIndex = GetRealIndexWithOffsets(realIndex);

            if (IsCustomSeparator(offsetRealIndex)) return true;
            var customSeparatorCount = GetCustomSeparatorForRealIndex(offsetRealIndex);
            var realIndexBase = offsetRealIndex - customSeparatorCount + 1;
            var isSeparator = realIndexBase > 0 && realIndexBase%51 == 0;
            return isSeparator;
            
        }

        public bool IsCustomSeparatorAtBaseIndex(int realIndex)
        {
            var offsetRealIndex = GetRealIndexWithOffsets(realIndex);
            return IsCustomSeparator(offsetRealIndex);
        }

        /// <summary>
        /// Example: a 500-entry page from offset 0 counts separators up to rating 499, which is 1 +
        /// 9 = 10, so the last row is 509.
        /// </summary>
        public int GetMaxRealIndex(int ratingsLength)
        {
            var loadedSeparatorsCount = GetSeparatorsForRatingIndex(_loadOffset);
            var actualSeparatorCount = GetSeparatorsForRatingIndex(_loadOffset + ratingsLength - 1);
            var loadedSepTotal = actualSeparatorCount - loadedSeparatorsCount;
            var maxRealIndex = ratingsLength - 1 + loadedSepTotal - _displayOffset;
            return maxRealIndex;
        }

        public int GetSeparatorCountForBaseIndex(int realIndex, bool includeCustom)
        {
            var offsetRealIndex = GetRealIndexWithOffsets(realIndex);
            return GetSeparatorsCount(offsetRealIndex, includeCustom);
        }

        private bool IsCustomSeparator(int actualRealIndex)
        {
            return actualRealIndex == 10;
        }

        /// <summary>
        /// One custom separator once the rating passes 10, plus one for each full 50. Example:
        /// rating 120 gives 1 + 2 = 3.
        /// </summary>
        private int GetSeparatorsForRatingIndex(int ratingIndex)
        {
            var customSep = ratingIndex > 10 ? 1 : 0;
            var sepNumber = Mathf.Max(ratingIndex/50);
            var separatorCount = customSep + sepNumber;
            return separatorCount;
        }

        /// <summary>
        /// Turns a page-relative row into an absolute row. Example: with load offset 500 it adds
        /// 500 plus that offset's 11 separators, so row 0 becomes row 511.
        /// </summary>
        private int GetRealIndexWithOffsets(int realIndex)
        {
            var loadedSeparatorsCount = GetSeparatorsForRatingIndex(_loadOffset);
            var loadOffset = _loadOffset + loadedSeparatorsCount;
            var offsetRealIndex = (realIndex + loadOffset) + _displayOffset;
            return offsetRealIndex;
        }

        private int GetCustomSeparatorForRealIndex(int actualRealIndex)
        {
            return actualRealIndex > 10 ? 1 : 0;
        }

        /// <summary>
        /// Sets the custom separator aside, then counts one standard separator per block of 51 rows
        /// (50 entries and their separator). Example: row 61 has 1 custom and 61/51 = 1 standard, 2
        /// in total when includeCustom is set.
        /// </summary>
        private int GetSeparatorsCount(int offsetRealIndex, bool includeCustom)
        {
            var customSeparatorCount = GetCustomSeparatorForRealIndex(offsetRealIndex);
            var previousRatingsCount = offsetRealIndex - customSeparatorCount + 1;
            var standardSep = previousRatingsCount/51;

            var separatorCount = standardSep + (includeCustom ? customSeparatorCount : 0);
            return separatorCount;
        }
    }
}
