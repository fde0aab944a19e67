/*
 * Passes a reward block's header text and item list straight through from its view params, for the
 * block view to read during activation.
 */
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.LeagueRewardSubScreen.Model;

namespace UI.NScreens.EventsScreen
{
    public class EventRewardsRewardBlockViewModel : ViewModelBase<EventRewardsRewardBlockViewParams>
    {
        #region Properties
        public string HeaderText
        {
            get { return ViewParams.HeaderText; }
        }

        public List<LeagueItemRewardInfo> RewardItems
        {
            get { return ViewParams.RewardItems; }
        }
        #endregion
    }
}
