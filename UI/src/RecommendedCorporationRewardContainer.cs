/*
 * Fills a reward display from league reward info: the item reward container gets the info together
 * with the effects panel, and is then shown.
 */
using UI.NScreens;
using UI.NScreens.LeagueRewardScreen;
using UnityEngine;

public class RecommendedCorporationRewardContainer : MonoBehaviour
{
    [SerializeField]
    private RewardItemFxPanel rewardItemFxPanel;

    [SerializeField]
    private RewardItemFxContainer _itemReward;

    public void Setup(UI.NScreens.LeagueRewardSubScreen.Model.LeagueRewardInfo rewardInfo)
    {
        _itemReward.Setup(rewardInfo, rewardItemFxPanel);
        _itemReward.Show(true);
    }
}
