/*
 * Derives the league data from the chest item on each activation. The league level and type, the
 * item params and the chest type are all read from ViewParams.ChestItem. ChestParams can be null,
 * and the view then skips applying the item.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using Client.Helpers;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.LeagueRewardSubScreen
{
    public class LeagueRewardSubScreenViewModel : ViewModelBase<LeagueRewardSubScreenParameters>
    {
        public LeagueType LeagueType { get; private set; }

        public LeagueLevel LeagueLevel { get; private set; }

        public GameParameters.ItemParams ChestParams { get; private set; }

        public InventoryHelper.ChestType ChestType { get; private set; }

        public CustomChestItem ChestItem { get { return ViewParams.ChestItem; } }

        protected override void OnActivated()
        {
            LeagueLevel = InventoryHelper.GetLeague(ChestItem);
            // Corporate chests map to the Corporate league type and all others to Regular.
            LeagueType = ChestItem.IsCorporate ? LeagueType.Corporate : LeagueType.Regular;
            ChestParams = ChestItem.GetItemParams();
            ChestType = InventoryHelper.GetChestType(ChestItem);
        }
    }
}
