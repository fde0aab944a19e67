using UI.NStandalones;
using QUATELOR.Screens;

namespace UI.NScreens.NGlobalMapScreen
{
   // Token: 0x020004BC RID: 1212
   public class GlobalMapScreenParameters : AbstractScreenParameters
   {
      // Token: 0x060017FC RID: 6140 RVA: 0x00030233 File Offset: 0x0002E433
      public GlobalMapScreenParameters()
      {
         this.HeaderParameters.Show = true;
         this.HeaderParameters.resPanelState = HeaderStandaloneWidget.ResourcePanelState.None;
         this.HeaderParameters.backBtnState = HeaderStandaloneWidget.BackBtnState.None;
      }

      // Token: 0x060017FE RID: 6142 RVA: 0x00030250 File Offset: 0x0002E450
      protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
      {
         // Any two parameter sets compare equal, so PlanetX and PlanetY never count as a change on
         // their own.
         return ScreenParametersCompareResult.I_AM_EQUAL;
      }

      // Token: 0x040018F3 RID: 6387
      public int PlanetX;

      // Token: 0x040018F4 RID: 6388
      public int PlanetY;
   }
}
