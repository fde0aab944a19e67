/*
 * Wraps one reward entry so it can fade in and later fly to a target. Setup binds the reward data
 * and the shared RewardItemFxPanel, and Show fades the item in or makes it visible at once. Hide
 * leaves the original in place but transparent, and clones this object into the effects panel
 * instead. The clone moves and shrinks toward the inventory or avatar target, then destroys
 * itself.
 */
using DG.Tweening;
using QUATELOR;
using QUATELOR.Common.NAnimation.Animated;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueRewardScreen
{
	public class RewardItemFxContainer : MonoBehaviour
	{
		[SerializeField]
		private LeagueRewardItem _rewardItem;

		[SerializeField]
		private AnimatedAlpha _rewardAlpha;

		[SerializeField]
		private float _showTime;

		[SerializeField]
		private Ease _showEase;

		[SerializeField]
		private float _collectItemTime;

		[SerializeField]
		private float _moveItemTime;

		[SerializeField]
		private Vector3 _collectItemFinalSize;

		/// <summary>
		/// Show sets this flag; LeagueRewardList checks it to skip effects for items already on
		/// screen.
		/// </summary>
		public bool IsItemShown;

		private Tweener _tweener;

		private RewardItemFxPanel _itemFxPanel;

		private bool _showInstant;

		/// <summary>
		/// Set on the flying clone, whose Start runs only after PlayAnimation has been called, so
		/// that Start does not reset the clone's alpha to zero.
		/// </summary>
		private bool _animating;

		public void Setup(LeagueRewardInfo rewardInfo, RewardItemFxPanel itemFxPanel)
		{
			_itemFxPanel = itemFxPanel;
			_rewardItem.Setup(rewardInfo);
		}

		public void Show(bool instant = false)
		{
			IsItemShown = true;
			// Kill(true) completes any running fade before the new state is applied.
			StopTween();
			_showInstant = instant;
			if (_showInstant)
			{
				_rewardAlpha.Alpha = 1f;
				return;
			}
			_rewardAlpha.Alpha = 0f;
			_tweener = DOTween.To(() => _rewardAlpha.Alpha, delegate(float value)
			{
				_rewardAlpha.Alpha = value;
			}, 1f, _showTime).SetEase(_showEase).SetAutoKill();
		}

		public void Hide()
		{
			MoveItemToInventory();
		}

		private void ShowResourceTrails()
		{
			if (_rewardItem.ItemInfo.ItemId == null)
			{
				return;
			}
			ItemParams item = GameParams.Instance.GetItem(_rewardItem.ItemInfo.ItemId);
			if (item != null)
			{
				QUATELORSystem.Instance.TrailEffectSystem.Play(item, base.transform, 10);
			}
		}

		private void MoveItemToInventory()
		{
			Transform moveTarget = _itemFxPanel.InventoryTarget;
			// Level rewards fly to the avatar and every other reward flies to the inventory.
			if (_rewardItem.ItemInfo is LeagueLevelRewardInfo)
			{
				moveTarget = _itemFxPanel.AvatarTarget;
			}
			// The clone keeps its world position under the effects panel, so it starts exactly
			// where the original sits.
			RewardItemFxContainer copy = Object.Instantiate(base.gameObject, _itemFxPanel.Panel, true).GetComponent<RewardItemFxContainer>();
			copy.PlayAnimation(moveTarget);
			_rewardAlpha.Alpha = 0f;
			_itemFxPanel.UIPanel.Refresh();
		}

		private void PlayAnimation(Transform moveTarget)
		{
			_animating = true;
			_rewardAlpha.Alpha = 1f;
			// Movement runs for the whole _collectItemTime, while scale and fade start late enough
			// to end with it: with a 1.0 s collect time and a 0.4 s move time they start at 0.6 s.
			float scaleAndFadeDelay = _collectItemTime - _moveItemTime;
			Transform itemTransform = base.transform;
			Sequence sequence = DOTween.Sequence();
			sequence.Append(DOTween.To(() => itemTransform.position, delegate(Vector3 value)
			{
				itemTransform.position = value;
			}, moveTarget.position, _collectItemTime).SetEase(Ease.InBack)).Join(DOTween.To(() => itemTransform.localScale, delegate(Vector3 value)
			{
				itemTransform.localScale = value;
			}, _collectItemFinalSize, _moveItemTime).SetEase(Ease.OutQuad)
				.SetDelay(scaleAndFadeDelay))
				.Join(DOTween.To(() => _rewardAlpha.Alpha, delegate(float value)
				{
					_rewardAlpha.Alpha = value;
				}, 0f, _moveItemTime).SetEase(Ease.OutQuad)
				.SetDelay(scaleAndFadeDelay))
				.SetAutoKill()
				.OnComplete(OnAnimationCompleted);
			sequence.Play();
		}

		private void OnAnimationCompleted()
		{
			Object.Destroy(base.gameObject);
		}

		private void StopTween()
		{
			if (_tweener != null)
			{
				_tweener.Kill(true);
				_tweener = null;
			}
		}

		/// <summary>
		/// Items start hidden unless they were shown instantly before Start ran; a non-instant Show
		/// sets its own starting alpha through the tween.
		/// </summary>
		private void Start()
		{
			if (!_showInstant && !_animating)
			{
				_rewardAlpha.Alpha = 0f;
			}
		}
	}
}
