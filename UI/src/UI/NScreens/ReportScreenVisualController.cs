/*
 * Fades the report content and the history list in together. StartUpdateTween hides both at once,
 * then tweens their alpha from 0 to 1 over half a second. Any running tween is killed with
 * completion first, and HideContent then resets the alpha to 0.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens
{
	public class ReportScreenVisualController : MonoBehaviour
	{
		[SerializeField] private UIWidget _reportContent;
		[SerializeField] private UIWidget _historyListContent;

		private Tweener _tweener;
		private float _alpha;

		public void HideContent()
		{
			_tweener?.Kill(true);

			_alpha = 0f;
			_reportContent.alpha = 0f;
			_historyListContent.alpha = 0f;
		}

		public void StartUpdateTween()
		{
			HideContent();

			_tweener = DOTween.To(
					() => _alpha,
					value => TweenHandler(value),
					1f,
					0.5f)
				.SetEase(Ease.InOutSine)
				.SetAutoKill(true);
		}

		private void TweenHandler(float value)
		{
			_alpha = value;
			_reportContent.alpha = value;
			_historyListContent.alpha = value;
		}
	}
}
