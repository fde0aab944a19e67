/*
 * Carries the custom chest item whose reward a league reward subscreen shows.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Items;

namespace UI.NScreens.LeagueRewardSubScreen
{
    public class LeagueRewardSubScreenParameters : SubwindowScreenParameters
    {
        public CustomChestItem ChestItem;

        public LeagueRewardSubScreenParameters(CustomChestItem chestItem)
        {
            ChestItem = chestItem;
        }
    }
}
