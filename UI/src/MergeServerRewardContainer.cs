/*
 * Spawns one reward item per entry under a root transform and shows each at once. The items are
 * laid out in a row 76 units apart along x, so the third item sits at x = 152.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Storable.Planet;
using UI.NScreens;
using UI.NScreens.LeagueRewardScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UnityEngine;

public class MergeServerRewardContainer : MonoBehaviour
{
    [SerializeField] RewardItemFxContainer _rewardItemPrefab;
    [SerializeField] RewardItemFxPanel rewardItemFxPanel;

    [SerializeField] Transform transformRootRewards;
    public void Setup(List<LeagueRewardInfo> rewardInfos)
    {
        for(int i =0; i< rewardInfos.Count; i++)
        {
            var item = Instantiate<RewardItemFxContainer>(_rewardItemPrefab, transformRootRewards);
            item.transform.localPosition = new Vector3(i*76, 0f,0f);
            item.Setup(rewardInfos[i], rewardItemFxPanel);
            item.Show(true);
        }
    }
}
