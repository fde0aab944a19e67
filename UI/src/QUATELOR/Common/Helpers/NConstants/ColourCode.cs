/*
 * Names UI colour entries as enum values, and pins several of them to explicit numbers so later
 * members keep fixed values.
 */
namespace QUATELOR.Common.Helpers.NConstants
{
    public enum ColourCode
    {
        White,
        TextGray,
        TextGreen,
        TextRed,
        TextBlue,
        /// <summary>
        /// Explicit values restart the count. TextCoffee = 5 makes TextDarkBlue 6, and the count
        /// runs on up to TextRankGold at 22, so 23 here fills that gap and no two members share a
        /// number.
        /// </summary>
        TextBlueTransparent = 23,
        TextCoffee = 5,
        TextDarkBlue,
        TextLightGreen,
        TextLightBlue,
        TextLightCoffee,
        UIRed,
        UIYellow,
        UIBlue,
        UIDarkBlue,
        UIGreen,
        UIPurple,
        UIGray,
        UIBlackPanel,
        HighlightGreen,
        HighlightRed,
        TextRankBlue,
        TextRankSilver,
        TextRankGold,
        TextTwcBlueDarker = 24,
        TextTwcBlueLighter,
        TextTwcRed,
        TextYellow,
        /// <summary>
        /// MapAlly = 50 and NPCMetal = 60 start new runs (51 and 52, then 61 to 64). NULL stands
        /// apart at 999, while default(ColourCode) is White, value 0.
        /// </summary>
        MapAlly = 50,
        MapPlayer,
        MapEnemy,
        NPCMetal = 60,
        NPCPolymer,
        NPCAntimatter,
        LockedShip,
        TextEnoughResources,
        NULL = 999
    }
}
