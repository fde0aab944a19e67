/*
 * Opening parameters for the region picker. The None default marks the None row as previously
 * selected.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NSubScreens.NCorporationRegionSelectionSubScreen
{
    public class NCorporationRegionSelectionSubScreenParameters : SubwindowScreenParameters
    {
        public Regions PreviouslySelectedRegions = Regions.None;
    }
}
