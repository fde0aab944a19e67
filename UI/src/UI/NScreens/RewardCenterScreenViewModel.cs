/*
 * Empty view model that fills the view's type parameter.
 */
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens
{
	public class RewardCenterScreenViewModel : ViewModelBase<RewardCenterScreenParameters>
	{
	}
}
