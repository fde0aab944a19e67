/*
 * A screen variant that slides in from above and out downward with DOTween, then runs the base
 * show or hide coroutine. Both its BackBtn click and the system hard-back event go to
 * QUATELORSystem.Back. These handlers are added on enable and removed on disable. The button
 * handler is also removed when a hide starts or when the handler itself fires.
 */
using System.Collections;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common.Helpers;
using QUATELOR.Navigation;
using UnityEngine;

namespace QUATELOR.Screens
{
	public abstract class QUATELORSubScreen : QUATELORScreen, IBackRouteOwner
	{
		/// <summary>
		/// Local Y position the subscreen starts from before it slides down to 0.
		/// </summary>
		private const float _startYPosition = 600f;
		private const float _animationTime = 0.5f;

		public UIButton BackBtn;

		#region IBackRouteOwner

		public UIButton BackRouteBtn => BackBtn;

		#endregion

		protected override IEnumerator HideCoroutine()
		{
			if (QUATELORHelper.AnimateUI)
			{
				// Slides to minus the first UIRoot's active height.
				var endPosition = -UIRoot.list[0].activeHeight;
				var showAnimation = transform.DOLocalMoveY(endPosition, _animationTime).SetEase(Ease.InExpo);

				yield return showAnimation.WaitForCompletion();
			}

			// The base hide runs only after the slide completes, so the animators and the
			// deactivation come after it.
			yield return StartCoroutine(base.HideCoroutine());
		}

		protected override IEnumerator ShowCoroutine()
		{
			if (QUATELORHelper.AnimateUI)
			{
				//Quick fix, wait few frames untill widgets set active will be finished, last call breaks the animation
				var screenPanel = GetComponent<UIPanel>();
				// The panel stays invisible for five end-of-frame waits before the slide begins.
				screenPanel.alpha = 0;
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				screenPanel.alpha = 1;

				var pos = transform.localPosition;
				pos.y = _startYPosition;
				transform.localPosition = pos;

				var showAnimation = transform.DOLocalMoveY(0, _animationTime).SetEase(Ease.OutExpo);
				yield return showAnimation.WaitForCompletion();
			}
			else
			{
				// Without animation, the Y offset is set to 0 at once.
				var pos = transform.localPosition;
				pos.y = 0;
				transform.localPosition = pos;
			}

			yield return StartCoroutine(base.ShowCoroutine());
		}

		private void OnBackBtnPressed()
		{
			// The button handler is removed first, so a second click before the hide starts can't
			// call Back again.
			ClearBackButton();
			QUATELORSystem.Instance.Back();
		}

		protected override void OnEnable()
		{
			// Hard back is handled for as long as the subscreen stays enabled, not only while it
			// is shown.
			QUATELORSystem.Instance.OnHardBack.Subscribe(OnBackBtnPressed);
			base.OnEnable();
			if (BackBtn!=null)
				BackBtn.onClick.AddIfNotPresent(OnBackBtnPressed);
		}

		protected override void OnDisable()
		{
			QUATELORSystem.Instance.OnHardBack.Del(OnBackBtnPressed);
			base.OnDisable();
			ClearBackButton();
		}

		protected override void ScreenHideStarted()
		{
			base.ScreenHideStarted();
			ClearBackButton();
		}

		protected virtual void SetBlurAnchors()
		{
		}

		private void ClearBackButton()
		{
			if (BackBtn != null)
				BackBtn.onClick.RemoveIfPresent(OnBackBtnPressed);
		}
	}
}
