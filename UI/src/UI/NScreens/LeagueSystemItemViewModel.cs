/*
 * Answers queries about the league in its view params. Each property is recomputed from the type
 * and level on every read, and nothing is cached.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens
{
    public class LeagueSystemItemViewModel : ViewModelBase<LeagueSystemItemParams>
    {
        public bool HasReward => Client.Helpers.InventoryHelper.HasLeagueReward(ViewParams.LeagueType, ViewParams.CurrentLevel);

        public LeagueParam LeaguesParams => LeagueHelper.GetLeagueParams(ViewParams.LeagueType, ViewParams.CurrentLevel);
    }
}
