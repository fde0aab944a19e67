/*
 * Connects a user info widget and a reward panel. Setup stores the widget and fills it, and
 * SetupReawarPanel hands the reward list to the panel.
 */
using System.Collections.Generic;
using UI.NScreens;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UnityEngine;

public class MergeServerStateUserCorporation : MonoBehaviour
{
    private NWidgetUserInfo _userInfo;
    [SerializeField] private MergeServerRewardContainer _rewardPanel;

    public void Setup(NWidgetUserInfo userInfo)
    {
        _userInfo = userInfo;
        _userInfo.Activate();
    }

    public void SetupReawarPanel(List<LeagueRewardInfo> reward)
    {
        _rewardPanel.Setup(reward);
    }
}
