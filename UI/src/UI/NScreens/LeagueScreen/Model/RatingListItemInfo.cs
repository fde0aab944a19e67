/*
 * Mutable row record for a rating list: an entity entry with its real index, or a separator or
 * loading row with range bounds.
 */
namespace UI.NScreens.LeagueScreen.Model
{
    public class RatingListItemInfo
    {
        public LeagueEntityInfo EntityInfo { get; set; }

        public int RealIndex { get; set; }

        public bool IsSeparator { get; set; }

        public bool IsLoading { get; set; }

        public int SeparatorFrom { get; set; }

        public int SeparatorTo { get; set; }
    }
}
