/*
 * Carries the power to show in the input when the selection subscreen opens.
 */
using QUATELOR.Screens;

namespace UI.NSubScreens.NCorporationPowerSelectionSubScreen
{
    public class NCorporationPowerSelectionSubScreenParameters : SubwindowScreenParameters
    {
        public long PreviousPower;
    }
}
