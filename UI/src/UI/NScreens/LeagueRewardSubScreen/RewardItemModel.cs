/*
 * Holds one reward item that the player can collect once. Unless it was built as fake, collecting
 * queues an ApplyRewardItemCmd on the game client's commander. When that completes, popup blocking
 * is cleared and the rate-us event may be published.
 */
using Client.Base;
using Core;
using QUATELOR.Popups;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Storable.Planet;
using UI.NScreens.LeagueRewardSubScreen.Model;
using static RateUsSubScreenCall;
using UnityEngine;
using static QUATELOR.Popups.UIPopupSystem;

namespace UI.NScreens.LeagueRewardSubScreen
{
	public class RewardItemModel
	{
		private const PopupNotificationType BlockedPopupTypes = PopupNotificationType.InfoGreen | PopupNotificationType.InfoBlue;

		private ItemInfo _itemInfo;
		private int _rewardId;
		private bool _fake;

		public RewardItemModel(ItemInfo itemInfo, int rewardId, bool fake = false)
		{
			_itemInfo = itemInfo;
			_rewardId = rewardId;
			_fake = fake;
			RewardInfo = new LeagueItemRewardInfo(_itemInfo);
			Collected = false;
		}

		public LeagueRewardInfo RewardInfo { get; private set; }

		public bool Collected { get; private set; }
		
		public void Collect()
		{
			// Collected is set before anything is queued, so repeat calls do nothing and fake
			// items are marked collected without a command.
			if (Collected)
				return;
			Collected = true;
			if (_fake)
				return;
			GameClient.Instance.Commander.EnqueueCommand(new ApplyRewardItemCmd() { ItemId = _itemInfo.Id, RewardId = _rewardId }, SA.Shared.Client.Commands.CommandFailBehaviour.ReloadOnAny, OnItemCollected);
		}

		private void OnItemCollected(VoidResult result)
		{
			MainApplication.Instance.UIPopupSystem.BlockedTypes = PopupNotificationType.None;
			var rateUsState = PlayerPrefs.GetString("RateUsScreen");
			
			// The event fires whenever the stored rate-us state is "declined". Otherwise it fires
			// only for an item with a null Id and a count of 75 or more.
			if (rateUsState != "declined")
			{
				if (_itemInfo.Id == null && _itemInfo.Count >= 75 )
					RateUsSubScreenCallEvent.Publish();
			}
			else
				RateUsSubScreenCallEvent.Publish();

		}
	}
}
