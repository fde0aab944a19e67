/*
 * Carries the corporation modification view model into the flag selection screen. It is set once
 * in the constructor and is read-only afterwards.
 */
using UI.NScreens.NCorporationCreationScreen;
using UI.NScreens.NLocalMapScreen;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class NCorporationFlagSelectionScreenParameters : BaseScreenParameters
    {
        public NCorporationFlagSelectionScreenParameters(CorporationModificationViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public CorporationModificationViewModel ViewModel { get; private set; }
    }
}
