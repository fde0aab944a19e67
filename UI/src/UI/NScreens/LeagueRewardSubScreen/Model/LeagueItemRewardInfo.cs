/*
 * Builds a league reward entry from one of three item sources. ItemInfo and Item become custom
 * items, with Item first converted by ToInfo. Item params plus a count become a common item.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;

namespace UI.NScreens.LeagueRewardSubScreen.Model
{
    public class LeagueItemRewardInfo : LeagueRewardInfo
    {
        public LeagueItemRewardInfo(ItemInfo itemInfo)
        {
            SetupCustomItem(itemInfo);
        }

        public LeagueItemRewardInfo(GameParameters.ItemParams itemParams, int count)
        {
            SetupCommonItem(itemParams, count);
        }

        public LeagueItemRewardInfo(Item item)
        {
            ItemInfo itemInfo = item.ToInfo();
            SetupCustomItem(itemInfo);
        }
    }
}
