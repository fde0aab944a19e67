/*
 * Defers a screen's content setup until at least a frame after the view is enabled, so the anchors
 * can update first. SetupContent runs OnSetupContent at once if that wait has passed, or marks it
 * to run when the wait ends. Each enable clears the flag and starts the wait again.
 */
using System.Collections;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using UnityEngine;

namespace UI.NScreens
{
	public class ScreenViewExtended<TViewModel, TParams> : ScreenViewBase<TViewModel, TParams>
		where TViewModel : ViewModelBase<TParams>, new()
		where TParams : AbstractScreenParameters
	{
		private bool _anchorsUpdated; // if true then content can be setup
		private bool _setupContent; // if true then OnSetupContent method will be called

		protected void SetupContent()
		{
			if (_anchorsUpdated)
				OnSetupContent();
			else
			{
				_setupContent = true;
				WaitForAnchors();
			}
		}

		private void WaitForAnchors()
		{
			StopCoroutine(nameof(WaitForAnchorsCoroutine));
			StartCoroutine(WaitForAnchorsCoroutine());
		}

		private IEnumerator WaitForAnchorsCoroutine()
		{
			yield return new WaitForSeconds(0f);

			_anchorsUpdated = true;

			if (_setupContent)
			{
				_setupContent = false;
				OnSetupContent();
			}
		}

		protected virtual void OnSetupContent() { }

		private void OnEnable()
		{
			_anchorsUpdated = false;
			WaitForAnchors();
		}
	}
}
