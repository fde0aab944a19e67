/*
 * Carries the reward list and the preferred animation speed to RewardStandaloneWidget.Show, which
 * copies and filters the list instead of changing it.
 */
namespace UI.NStandalones
{
    using System.Collections.Generic;
    using SA.Shared.Logic.Storable.Quests;

    public class RewardStandaloneWidgetParams : StandaloneWidgetParams
    {
        public List<UserQuestRewardInfo> Rewards;
        /// <summary>
        /// A value of 2 halves every interval and phase duration.
        /// </summary>
        public float PreferedAnimationSpeedMultiplier = RewardStandaloneWidget.DefaultSpeedMultiplier;

        public RewardStandaloneWidgetParams(List<UserQuestRewardInfo> rewards, float preferedAnimationSpeedMultiplier = RewardStandaloneWidget.DefaultSpeedMultiplier) : base(true)
        { 
            Rewards = rewards;
            PreferedAnimationSpeedMultiplier = preferedAnimationSpeedMultiplier;
        }
    }
}
