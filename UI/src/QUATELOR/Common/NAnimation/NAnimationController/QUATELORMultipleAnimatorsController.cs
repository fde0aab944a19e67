/*
 * Drives a group of show/hide animators as one screen. Show activates the object, waits one frame,
 * shows every animator, then polls each frame until all of them report Shown before invoking
 * OnShown. Hide hides them all, polls until all report Hidden, then invokes OnHidden and
 * deactivates the object. With an empty array, each coroutine just waits one frame before its
 * completion callback.
 */
using System;
using System.Collections;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.NAnimationController
{
	public class QUATELORMultipleAnimatorsController : MonoBehaviour
	{

		#region public types & variables

		[SerializeField]
		public QUATELORAnimatorBasicShowHide[] ScreenAnimators;

		public Action OnShow;
		public Action OnShown;
		public Action OnHide;
		public Action OnHidden;

		#endregion

		#region event handlers

		public delegate void MultipleAnimatorEvent ( [CanBeNull] QUATELORMultipleAnimatorsController controller = null );

		[ContextMenu("Show")]
		public virtual void Show ()
		{
			this.gameObject.SetActive(true);
			this.StartCoroutine(this.ShowCoroutine());

			// StartCoroutine runs ShowCoroutine up to its first yield, which comes before any
			// animator is shown, so OnShow fires ahead of the animators' Show calls.
			if ( this.OnShow != null ) { this.OnShow(); }
		}

		protected virtual IEnumerator ShowCoroutine ()
		{
			if ( this.ScreenAnimators.Length > 0 )
			{
				yield return null;
				this.ScreenAnimators.ToList().ForEach(x => x.Show());
				while ( this.ScreenAnimators.Count(x => ( x.CurrentState != QUATELORAnimationClipTagType.Shown.ToString() )) > 0 )
				{
					yield return null;
				}
			}
			else
			{
				yield return null;
			}

			if ( this.OnShown != null ) { this.OnShown(); }
		}

		[ContextMenu("Hide")]
		public void Hide ()
		{
			this.StartCoroutine(this.HideCoroutine());

			// By this point HideCoroutine has already called Hide on every animator. If all of
			// them were already Hidden, it finished without yielding, so OnHidden and the
			// deactivation happen before OnHide.
			if ( this.OnHide != null ) { this.OnHide(); }
		}

		protected virtual IEnumerator HideCoroutine ()
		{
			if ( this.ScreenAnimators.Length > 0 )
			{
				this.ScreenAnimators.ToList().ForEach(x => x.Hide());
				while ( this.ScreenAnimators.Count(x => ( x.CurrentState != QUATELORAnimationClipTagType.Hidden.ToString() )) > 0 )
				{
					yield return null;
				}
			}
			else
			{
				yield return null;
			}

			if ( this.OnHidden != null ) { this.OnHidden(); }
			this.gameObject.SetActive(false);
		}

		#endregion

	}
}
