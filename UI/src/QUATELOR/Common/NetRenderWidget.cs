/*
 * Drives a renderer material's _AnimatedValue float and tracks the last value written in
 * CurrentSize. AnimateSize kills any running tween tagged with this component, then tweens from
 * the current value to an accumulated destination. Enabling resets the value to 10 immediately.
 */
using DG.Tweening;
using UnityEngine;

namespace QUATELOR.Common
{
	public class NetRenderWidget : MonoBehaviour
	{
		private const int DefaultSize = 10;
		
		[SerializeField]
		private Renderer _renderer;

		private float _currentSize;
		private float _destinationSize = DefaultSize;

		public float CurrentSize
		{
			get { return _currentSize; }
		}

		public void SetSize(float value)
		{
			_renderer.material.SetFloat("_AnimatedValue", value);
			_currentSize = value;
		}

		public void AnimateSize(float sizeDiff, float duration, Ease ease, float delay = 0f)
		{
			KillAnimations();
			_currentSize = CurrentSize;
			// The tween starts from the last written value, so interrupting an animation continues
			// from where it stopped.
			DOTween.To(() => _currentSize, (value) =>
			                                 {
				                                 _renderer.material.SetFloat("_AnimatedValue", value);
					                             _currentSize = value;
			                                 }, CalculateDestinationSize(sizeDiff), duration)
			       .SetEase(ease)
			       .SetDelay(delay)
			       .SetId(this);
		}

		public float CalculateDestinationSize(float sizeDiff)
		{
			// The destination adds three times each diff and carries over between calls; ResetSize
			// does not reset it. Starting at 10, diffs of 2 and then -1 target 16 and then 13.
			float newDestinationSize = _destinationSize + sizeDiff*3f;
			_destinationSize = newDestinationSize;
			return newDestinationSize;
		}

		public void ResetSize()
		{
			KillAnimations();
			SetSize(DefaultSize);
		}

		/// <summary>
		/// Kills every DOTween tween whose id is this component, which is the id AnimateSize
		/// assigns.
		/// </summary>
		private void KillAnimations()
		{
			DOTween.Kill(this);
		}

		private void OnEnable()
		{
			ResetSize();
		}
	}
}
