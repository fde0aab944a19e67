/*
 * Row for a completed quest whose function button claims the reward. It queues a reward command,
 * plays the reward trail at once, and on success sets up the enclosing quest list again, while a
 * failure navigates back. CanEnterItem is cleared before sending, so repeated taps and row entry
 * are ignored until Setup runs again.
 */
using DG.Tweening;
using DG.Tweening.Core;

using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Quests;

using UnityEngine;

using Client;

using Core;
using Game.LocalMode.Helpers;

using QUATELOR;

using SA.ExtensionMethods;
using SA.Shared.Client;
using SA.Shared.Logic.Commands;

namespace UI.NScreens.NQuestListScreen.Items
{
	public class NQuestListDoneItem : NQuestListBaseItem
	{
		protected UIWidget ItemWidget
		{
			get
			{
				return _itemWidget ?? (_itemWidget = GetComponent<UIWidget>());
			}
		}

		private const float AnimationDuration = 0.25f;
		private TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions> _tween;
		private UIWidget _itemWidget;

		public override void Setup(UserQuest userQuest, NQuestListSwitchItem.ItemType visualType)
		{
			base.Setup(userQuest, visualType);

			// Rows are reused, so Setup stops any leftover fade and restores full alpha and an
			// enabled button.
			KillTween();
			ItemWidget.alpha = 1;
			FunctionBtn.isEnabled = true;
		}

		void KillTween() {
			if(_tween != null) {
				_tween.Kill();
				_tween = null;
			}
		}

		protected override void OnFunctionBtnPressed()
		{
			if (!CanEnterItem) {
				return;
			}
			CanEnterItem = false;

			base.OnFunctionBtnPressed();

			// The reward is read before the command is queued, and the trail uses it right away
			// rather than waiting for the result.
			var getReward = Model.Reward;
			var cmd = new GetQuestRewardCmd() { QuestId = Model.Id };

			GameClient.Instance.Commander.EnqueueCommand(
				cmd, SA.Shared.Client.Commands.CommandFailBehaviour.ShowModalAndLog,
				result => {
					if (result.Result == ResultCode.Success) {
						// While a fade is still playing, the list is not set up again.
						if (_tween != null && _tween.IsPlaying()) {
							return;
						}
						NGUIExtensionMethods.GetComponentInParent<NQuestListScreen>(this, true).Setup(false);
					}
					else {
						QUATELORSystem.Instance.Back();
					}
				});

			if(getReward != null) {
				QUATELORSystem.Instance.TrailEffectSystem.Play(getReward, transform);
			}
		}

		void OnAnimationFinished() {
			var questList = Object.FindObjectOfType<NQuestListScreen>();
			if (questList != null) {
				questList.OnFadingFinished(_tween);
			}

			KillTween();
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			KillTween();
		}
	}
}
