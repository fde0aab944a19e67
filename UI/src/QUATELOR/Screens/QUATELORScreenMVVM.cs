/*
 * Binds a screen to a view component of type TScreenView on the same object. The view is
 * initialized on awake, activated with type-checked parameters on every show, deactivated when a
 * hide finishes, and deinitialized on destroy. The one-parameter form uses
 * IScreenViewBase<TParams> as the view type.
 */
using QUATELOR.Common.BaseMVVM;
using System;

namespace QUATELOR.Screens
{
	public abstract class QUATELORScreenMVVM<TParams> : QUATELORScreenMVVM<IScreenViewBase<TParams>, TParams>
		where TParams : AbstractScreenParameters
	{
		protected QUATELORScreenMVVM() { }
	}

	public abstract class QUATELORScreenMVVM<TScreenView, TParams> : QUATELORScreen
		where TScreenView : IScreenViewBase<TParams>
		where TParams : AbstractScreenParameters
	{
		protected TScreenView ScreenView;

		protected QUATELORScreenMVVM() { }

		/// <summary>
		/// Assigned to the header widget on every activation; the default of null clears any
		/// delegate that an earlier screen set.
		/// </summary>
		protected virtual EventDelegate BackDelegate => null;

		protected override void ScreenAwake()
		{
			base.ScreenAwake();

			InitScreenView();
		}

		protected virtual void InitScreenView()
		{
			ScreenView = GetComponent<TScreenView>();
			ScreenView.Initialize();
		}

		protected sealed override void ActivateContents(AbstractScreenParameters parameters)
		{
			// Parameters of any other type throw here, before the view or the header is touched.
			if (!(parameters is TParams converted))
			{
				throw new Exception(
					$"Wrong type parameters provided for screen {ScreenType}!\n" +
					$"Required: {typeof(TParams)}; Provided: {parameters.GetType()}");
			}

			ScreenView.Activate(converted, false);

			QUATELORSystem.Instance.HeaderWidget.BackDelegate = BackDelegate;

			base.ActivateContents(parameters);
		}

		protected override void ScreenHideFinished()
		{
			base.ScreenHideFinished();

			ScreenView.Deactivate(false);
		}

		protected override void ScreenDestroy()
		{
			if (ScreenView != null)
			{
				ScreenView.Deinitialize();
				ScreenView = default;
			}

			base.ScreenDestroy();
		}
	}
}
