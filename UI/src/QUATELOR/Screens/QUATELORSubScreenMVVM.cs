/*
 * Subscreen counterpart of the MVVM screen base. At awake it finds an IScreenViewBase<TParams> on
 * the same object; it then activates the view with type-checked parameters on every show,
 * deactivates it after every hide, and deinitializes it on destroy.
 */
using QUATELOR.Common.BaseMVVM;
using System;

namespace QUATELOR.Screens
{
	public abstract class QUATELORSubScreenMVVM<TParams> : QUATELORSubScreen
		where TParams : AbstractScreenParameters
	{
		protected IScreenViewBase<TParams> ScreenView;

		protected override void ScreenAwake()
		{
			base.ScreenAwake();

			InitScreenView();
		}

		protected virtual void InitScreenView()
		{
			ScreenView = GetComponent<IScreenViewBase<TParams>>();
			ScreenView.Initialize();
		}

		/// <summary>
		/// Same type check as QUATELORScreenMVVM, but this one does not set the header back delegate.
		/// </summary>
		protected sealed override void ActivateContents(AbstractScreenParameters parameters)
		{
			if (!(parameters is TParams converted))
			{
				throw new Exception(
					$"Wrong type parameters provided for screen {ScreenType}!\n" +
					$"Required: {typeof(TParams)}; Provided: {parameters.GetType()}");
			}

			ScreenView.Activate(converted, false);

			base.ActivateContents(parameters);
		}

		protected override void ScreenHideFinished()
		{
			base.ScreenHideFinished();

			// This runs even when a show interrupted the hide, because HideCoroutine calls
			// ScreenHideFinished in both cases.
			ScreenView.Deactivate(false);
		}

		protected override void ScreenDestroy()
		{
			if (ScreenView != null)
			{
				ScreenView.Deinitialize();
				// Nulling the view makes a repeated destroy path skip deinitialization.
				ScreenView = null;
			}
			base.ScreenDestroy();
		}
	}
}
