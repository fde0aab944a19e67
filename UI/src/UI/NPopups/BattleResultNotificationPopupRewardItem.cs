/*
 * Shows one reward amount on a battle result popup. Setup hides the item, picks a view state from
 * the sign of the amount and the battle outcome, and prepares the label animation. Show then fades
 * the item in and animates the amount label, or jumps straight to the final look when instant.
 * Setup must run before Show, since it stores the amount and the label animation timing. The fade
 * tween is kept so that an instant Show can end one still running.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Labels;
using UI.Helpers;
using UnityEngine;
using static VSM_ContainerRewardMetal;

namespace UI.NPopups
{
	public class BattleResultNotificationPopupRewardItem : MonoBehaviour
	{
		[SerializeField]
		private NLabel _amountLabel;

		[SerializeField]
		private float _animationTime = 0.85f;

		[SerializeField]
		private float _labelAnimationTime = 0.5f;

		private ViewStateControllerVictoryDefeatNotificationReward _rewardItemViewStateController;
		private NAnimatedData _animatedData = new NAnimatedData();
		private AnimatedAlpha _mWidgetAlpha;
		private long _amount;

		/// <summary>
		/// Held only so that an instant Show can complete and drop a fade still in progress.
		/// </summary>
		private TweenerCore<float, float, FloatOptions> _tweener;

		/// <summary>
		/// Found on the same GameObject on first use and then cached; MWidgetAlpha does the same.
		/// </summary>
		private ViewStateControllerVictoryDefeatNotificationReward RewardItemViewStateController
		{
			get
			{
				if (_rewardItemViewStateController == null)
				{
					_rewardItemViewStateController = GetComponent<ViewStateControllerVictoryDefeatNotificationReward>();
				}
				return _rewardItemViewStateController;
			}
		}

		private AnimatedAlpha MWidgetAlpha
		{
			get
			{
				return _mWidgetAlpha ?? (_mWidgetAlpha = GetComponent<AnimatedAlpha>());
			}
		}

		public void Setup(long amount, bool isVictory)
		{
			// Starts transparent so that Show can fade in from zero.
			MWidgetAlpha.Alpha = 0f;
			// An amount of long.MaxValue or -long.MaxValue deactivates the item and skips the rest
			// of Setup.
			var isActive = Math.Abs(amount) < long.MaxValue;

			SetActive(isActive);

			if (!isActive)
			{
				return;
			}

			string state;

			// Zero takes a positive state, so 0 after a defeat gives RewardStatePositiveDefeat.
			if (amount < 0)
				state = VSM_BattleResultNotificationRewardItem.RewardStateNegative.ToString();
			else
				state = isVictory ? VSM_BattleResultNotificationRewardItem.RewardStatePositiveVictory.ToString() : VSM_BattleResultNotificationRewardItem.RewardStatePositiveDefeat.ToString();

			_amount = amount;

			RewardItemViewStateController.SwitchIntoState(VSM_ContainerRewardMetal.Managers.VSM_BattleResultNotificationRewardItem.ToString(),
			                                              state);
			// Sets the label duration and easing used by the next Show.
			_animatedData.Setup(_labelAnimationTime, Ease.OutExpo);
		}

		public void SetActive(bool value)
		{
			gameObject.SetActive(value);
		}

		public void Show(bool instant = false)
		{
			if (!instant)
			{
				var tween = DOTween.To(() => MWidgetAlpha.Alpha,
				                       value => MWidgetAlpha.Alpha = value,
				                       1.0f,
				                       _animationTime);
				_tweener = tween.SetEase(Ease.OutExpo);

				_animatedData.Animate(_amountLabel, _amount, 0, CommonUIHelpers.FormatResourceHandler);
			}
			else
			{
				if (_tweener != null)
				{
					// Passing true completes the tween first, so the alpha reaches 1 before the
					// reference is cleared.
					_tweener.Kill(true);
					_tweener = null;
				}

				MWidgetAlpha.Alpha = 1f;

				// Writes the stored amount to the label without animation.
				_animatedData.Set(_amountLabel, _amount, CommonUIHelpers.FormatResourceHandler);
			}
		}
	}
}
