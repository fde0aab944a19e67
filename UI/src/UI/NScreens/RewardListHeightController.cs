/*
 * Measures and caches the display height of each reward card using a hidden sample
 * RewardContainer, which is activated only while measuring. Setup sorts the provider's own reward
 * list newest first and measures every reward. The list then asks for heights in that order, and
 * updates or removes a single entry when a reward changes.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using UI.NScreens.LeagueRewardSubScreen;
using UnityEngine;

namespace UI.NScreens
{
    public class RewardListHeightController : MonoBehaviour
    {
        [SerializeField] private RewardContainer _sampleRewardContainer;
        
        private RewardListDataProvider             _provider;
        private Dictionary<CustomRewardModel, float> _itemHeights;

        public void Setup(RewardListDataProvider provider)
        {
            _provider = provider;
            // The sort is in place on the provider's list, so every other user of that list also
            // sees the newest-first order.
            _provider.Rewards.Sort((a, b) => b.Date.CompareTo(a.Date));
            _itemHeights = CalculateItemHeights();
        }

        public int GetItemHeight(CustomRewardModel reward)
        {
            // A reward that was never measured, or was removed, throws a KeyNotFoundException
            // here.
            return Mathf.RoundToInt(_itemHeights[reward]);
        }

        public void RemoveHeight(CustomRewardModel reward)
        {
            _itemHeights.Remove(reward);
        }

        public void UpdateHeight(CustomRewardModel reward)
        {
            float itemHeight = CalculateItemHeight(reward);
            _itemHeights[reward] = itemHeight;
        }

        public List<float> GetItemHeights()
        {
            List<float> heights = new List<float>();
            foreach (CustomRewardModel reward in _provider.Rewards)
            {
                // Each reward still in the provider needs a cached height, or the lookup throws.
                heights.Add(_itemHeights[reward]);
            }

            return heights;
        }

        /// <summary>
        /// A reward with no items gets a height of 0 without touching the sample.
        /// </summary>
        private float CalculateItemHeight(CustomRewardModel reward)
        {
            bool hasItems = reward.HasItems;
            if (!hasItems)
            {
                return 0;
            }
            
            _sampleRewardContainer.gameObject.SetActive(true);
            int height = _sampleRewardContainer.GetRewardHeight(reward);
            _sampleRewardContainer.gameObject.SetActive(false);
            return height;
        }

        private Dictionary<CustomRewardModel, float> CalculateItemHeights()
        {
            // The sample is activated once for the whole batch and deactivated after the last
            // measurement.
            _sampleRewardContainer.gameObject.SetActive(true);
            Dictionary<CustomRewardModel, float> result = new Dictionary<CustomRewardModel, float>();
            foreach (CustomRewardModel reward in _provider.Rewards)
            {
                int itemHeight = _sampleRewardContainer.GetRewardHeight(reward);
                // Dictionary.Add throws if the same reward appears twice in the list.
                result.Add(reward, itemHeight);
            }
            _sampleRewardContainer.gameObject.SetActive(false);
            return result;
        }
    }
}
