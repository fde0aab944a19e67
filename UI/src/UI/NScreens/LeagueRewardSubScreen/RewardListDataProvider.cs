/*
 * Builds the CustomRewardModel list shown on the reward screen. The source is either the user's
 * inventory rewards or randomly generated sample rewards when fake is set. Each model gets its
 * list position as RewardId. RemoveReward drops a model from this list only, leaving the source
 * rewards untouched.
 */
using Client.Base;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Storable.Planet;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI.NScreens.LeagueRewardSubScreen
{
	public class RewardListDataProvider
	{
		public RewardListDataProvider(bool fake = false)
		{
			Rewards = GetRewardPacks(fake);
		}

		public List<CustomRewardModel> Rewards { get; private set; }

		private List<CustomRewardModel> GetRewardPacks(bool fake)
		{
			var result = new List<CustomRewardModel>();
			var rewards = GetCustomRewards(fake);

			for (int i = 0; i < rewards.Count; i++)
			{
				// The loop index becomes RewardId, so ids follow the source order starting at 0.
				result.Add(new CustomRewardModel(rewards[i], i, fake));
			}
			return result;
		}

		public void RemoveReward(CustomRewardModel model)
		{
			Rewards.Remove(model);
		}

		private List<CustomReward> GetCustomRewards(bool fake)
		{
			List<CustomReward> result;
			if (fake)
				result = GetFakeRewards();
			else
				result = GameClient.Instance.User.Inventory.Rewards;

			return result;
		}

		private List<CustomReward> GetFakeRewards()
		{
			var result = new List<CustomReward>();

			var possibleRewards = SA.Shared.Logic.Parameters.LeaguesParams.Instance.UserLeagues
				.SelectMany(l => l.Reward)
				.Where(r => r is CustomChestItemInfo)
				.ToList();

			// Integer Random.Range excludes its upper bound, so this makes 10 to 19 rewards, each
			// holding 1 to 9 items.
			int count = UnityEngine.Random.Range(10, 20);
			int maxItemsInList = 10;
			for (int i = 0; i < count; i++)
			{
				string header = "Reward " + i + " Header";
				if (UnityEngine.Random.value > 0.5f)
				{
					header += "\nSecond Line";
				}

				DateTime dt = DateTime.Now;

				int itemsCount = UnityEngine.Random.Range(1, maxItemsInList);
				List<ItemInfo> items = new List<ItemInfo>();
				for (int j = 0; j < itemsCount; j++)
				{
					// Each item is a random entry from a random custom chest reward found in any
					// user league's reward list.
					int index = UnityEngine.Random.Range(0, possibleRewards.Count);
					var info = (ICustomChestItemInfo)possibleRewards[index];
					int itemIndex = UnityEngine.Random.Range(0, info.Items.Length);
					items.Add(info.Items[itemIndex]);
				}

				var reward = new CustomReward(i, header, items.ToArray(), dt);
				result.Add(reward);
			}
			return result;
		}
	}
}
