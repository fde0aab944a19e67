/*
 * Sets up the reward list on activation and scrolls it to the bottom when returning from another
 * screen. On deactivation it clears popup blocking. On deinitialization it publishes the close
 * event if the user has not yet received the rate-graphics reward.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Popups;
using QUATELOR.Screens;
using UI.NScreens.LeagueRewardSubScreen;
using UnityEngine;
using static QUATELOR.Popups.UIPopupSystem;
using static RateUsSubScreenCall;

namespace UI.NScreens
{
	public class RewardCenterScreenView : ScreenViewBase<RewardCenterScreenViewModel, RewardCenterScreenParameters>
	{
		[SerializeField] private RewardCenterList _rewardList;

		protected override void OnActivated(bool instantly)
		{
			base.OnActivated(instantly);
			_rewardList.Setup();

			if (ViewParams.ShowType == QUATELORScreen.ShowType.BackFromScreen)
				_rewardList.ScrollToBottom();
		}

		protected override void OnDeactivated(bool instantly)
		{
			base.OnDeactivated(instantly);
			Core.MainApplication.Instance.UIPopupSystem.BlockedTypes = PopupNotificationType.None;
		}

		protected override void OnDeinitialized()
		{
			base.OnDeinitialized();
			var gameClient = GameClient.Instance;

			// Requires both the game client and its user to exist before the reward flag is read.
			if (gameClient?.User != null)
			{
				if (gameClient != null && !gameClient.User.RateGraphicsRewardReceived)
					RewardCenterScreenCloseEvent.Publish();
			}
		}
	}
}
