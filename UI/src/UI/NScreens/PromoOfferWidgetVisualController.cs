/*
 * Drives a promo card's layout and visibility. SetRowCount switches the rewards panel, its clip
 * softness and the card between one- and two-row sizes, then asks the content table to reposition.
 * SetVisible fades the card's alpha with a tween or sets it at once.
 */
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;


using UnityEngine;

namespace UI.NScreens
{
	public class PromoOfferWidgetVisualController : MonoBehaviour
	{
		[SerializeField]
		private float AnimationTime = 0.5f;

		[SerializeField]
		private UIWidget _widget;

		[SerializeField]
		private QUATELOR.Widgets.Tables.NTable _contentTable;

		[SerializeField]
		private UIPanel _rewardsPanel;

		[SerializeField]
		private UIWidget _rewardsPanelContainer;

		[SerializeField]
		private AnimatedAlpha _animatedAlpha;

		[SerializeField]
		private int _oneRowHeight;

		[SerializeField]
		private int _twoRowHeight;

		[SerializeField]
		private int _twoRowYClip;

		[SerializeField]
		private int _widgetOneRowHeight;

		[SerializeField]
		private int _widgetTwoRowHeight;

		private bool _isVisible = true;

		private Tween _animationTween;

		public void SetRowCount(int rewardRowsCount)
		{
			// Any count below 1, including 0, gets the one-row layout; any count above 2 gets two
			// rows.
			rewardRowsCount = Mathf.Clamp(rewardRowsCount, 1, 2);

			int rewardsPanelHeigh = _twoRowHeight;
			int rewardsYClip = _twoRowYClip;
			int widgetHeight = _widgetTwoRowHeight;

			if (rewardRowsCount == 1) {
				rewardsPanelHeigh = _oneRowHeight;
				rewardsYClip = 0;
				widgetHeight = _widgetOneRowHeight;
			}

			_rewardsPanelContainer.height = rewardsPanelHeigh;
			_rewardsPanel.clipSoftness = new Vector2(0f, rewardsYClip);
			_widget.height = widgetHeight;

			_contentTable.repositionNow = true;
		}

		public bool ToggleVisible(bool immediately = false)
		{
			SetVisible(!_isVisible, immediately);
			return _isVisible;
		}

		public void SetVisible(bool visible, bool immediately = false)
		{
			// A repeat request for the current state is ignored unless it is immediate, which
			// forces the alpha.
			if(_isVisible == visible && !immediately) {
				return;
			}

			_isVisible = visible;

			// The running fade is killed so two tweens never compete over alpha. The new tween
			// starts from the current alpha, so reversing mid-fade continues from where it is.
			if(_animationTween != null) {
				_animationTween.Kill();
			}

			float targetAlpha = visible ? 1 : 0;

			if(immediately) {
				_animatedAlpha.Alpha = targetAlpha;
				return;
			}

			_animationTween = DOTween.To(() => _animatedAlpha.Alpha, value => _animatedAlpha.Alpha = value, targetAlpha, AnimationTime).SetEase(Ease.OutSine);
		}
	}
}
