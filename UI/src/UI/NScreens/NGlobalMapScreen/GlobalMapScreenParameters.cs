/*
 * Parameters for opening the global map: the header is shown without a resource panel or back
 * button, and target planet coordinates are carried.
 */
using UI.NStandalones;
using QUATELOR.Screens;

namespace UI.NScreens.NGlobalMapScreen
{
   public class GlobalMapScreenParameters : AbstractScreenParameters
   {
      public GlobalMapScreenParameters()
      {
         this.HeaderParameters.Show = true;
         this.HeaderParameters.resPanelState = HeaderStandaloneWidget.ResourcePanelState.None;
         this.HeaderParameters.backBtnState = HeaderStandaloneWidget.BackBtnState.None;
      }

      /// <summary>
      /// Any two instances compare as equal, whatever their PlanetX and PlanetY.
      /// </summary>
      protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
      {
         return ScreenParametersCompareResult.I_AM_EQUAL;
      }

      public int PlanetX;

      public int PlanetY;
   }
}
