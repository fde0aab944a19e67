/*
 * Screen parameters that carry the view model deciding between creation and editing, along with
 * header and background visibility; the header blur is always switched on.
 */
using UI.NScreens.NLocalMapScreen;

namespace UI.NScreens.NCorporationCreationScreen
{
    public class NCorporationCreationScreenParameters : BaseScreenParameters
    {
        public NCorporationCreationScreenParameters(CorporationModificationViewModel viewModel,  bool showHeader, bool showBackground)
        {
            HeaderParameters.ShowBlur = true;
            HeaderParameters.Show = showHeader;
            BackgroundParameters.Show = showBackground;
            ViewModel = viewModel;
        }

        public CorporationModificationViewModel ViewModel { get; private set; }
    }
}
