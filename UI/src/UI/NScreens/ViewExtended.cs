/*
 * Setup initializes the view on first use, and deactivates an active view before activating it
 * with the new parameters, so repeated calls rebind the view.
 */
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens
{
	public class ViewExtended<TViewModel, TParams> : ViewBase<TViewModel, TParams>
		where TViewModel : ViewModelBase<TParams>, new()
		where TParams : ViewParamsBase
	{
		public virtual void Setup(TParams viewParams)
		{
			if (!IsInitialized)
				Initialize();

			if (IsActive)
				Deactivate(false);

			Activate(viewParams, false);
		}
	}
}
