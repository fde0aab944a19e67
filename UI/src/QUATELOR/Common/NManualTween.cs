/*
 * Time-driven tween that the caller steps by hand. StartTween records a start time and resets the
 * coefficient. Each UpdateTween then computes TweenCoefficent through DOTween's ease evaluator
 * until the duration has passed, at which point it pins the coefficient to 1 and stops animating.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace QUATELOR.Common
{
	public class NManualTween
	{
		public float StartTime;
		public float Duration;
		public Ease Ease;

		public NManualTween()
		{
			
		}

		public NManualTween(Ease ease, float duration)
		{
			Setup(ease, duration);
		}

		public bool IsAnimating
		{
			get;
			private set;
		}

		public float TweenCoefficent
		{
			get;
			private set;
		}

		public void Setup(Ease ease, float duration)
		{
			Ease = ease;
			Duration = duration;
		}

		public void StartTween()
		{
			StartTween(Time.time);
		}

		public void StartTween(float time)
		{
			StartTime = time;
			TweenCoefficent = 0;
			IsAnimating = true;
		}

		public void UpdateTween()
		{
			UpdateTween(Time.time);
		}

		public void UpdateTween(float time)
		{
			if (!IsAnimating)
			{
				return;
			}

			if (time > (StartTime + Duration))
			{
				TweenCoefficent = 1f;
				IsAnimating = false;
			}
			else
			{
				var elapsed = time - StartTime;
				// For example, a Linear ease with Duration 2 and 0.5 s elapsed gives 0.25.
				TweenCoefficent = EaseManager.Evaluate(Ease, null, elapsed, Duration, 0f, 0f);
			}
		}

		public void ForceCompleteTween()
		{
			// Puts the tween's end at time zero. The next UpdateTween while animating, at any
			// positive time, sets the coefficient to 1 and stops.
			StartTime = -Duration;
		}

		public void Kill()
		{
			IsAnimating = false;
		}
	}
}
