/*
 * Wraps a CustomReward for display. It builds one RewardItemModel per reward item and exposes the
 * reward's description and receive date, plus whether any item is still uncollected.
 */
using SA.Shared.Logic.Modules.UserLogic.Items;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.NScreens.LeagueRewardSubScreen
{
	public class CustomRewardModel
	{
		private CustomReward _customReward;

		public CustomRewardModel(CustomReward customReward, int rewardId, bool fake = false)
		{
			_customReward = customReward;
			RewardId = rewardId;
			Items = new List<RewardItemModel>();
			// Items get the reward's own Id rather than rewardId, so their collect commands carry
			// CustomReward.Id.
			for (int i = 0; i < _customReward.Items.Count; i++)
			{
				var item = _customReward.Items[i];
				Items.Add(new RewardItemModel(item, _customReward.Id, fake));
			}
		}

		public List<RewardItemModel> Items { get; private set; }
		public string Description => _customReward.Description;
		public DateTime Date => _customReward.ReceiveDate;
		public int RewardId { get; private set; }
		public bool HasItems => Items.Any(i => !i.Collected);
	}
}
