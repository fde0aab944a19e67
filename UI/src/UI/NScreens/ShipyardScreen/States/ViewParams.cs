/*
 * Carries a single typed value as view parameters, fixed at construction.
 */
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.ShipyardScreen.States
{
	public class ViewParams<T> : ViewParamsBase
	{
		public ViewParams(T value)
		{
			Value = value;
		}

		public T Value { get; private set; }
	}
}
