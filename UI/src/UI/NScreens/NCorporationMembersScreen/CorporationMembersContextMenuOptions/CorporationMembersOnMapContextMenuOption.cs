using Game.GlobalMode.Helpers;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// Shows the member's planet on the galaxy map; offered when the member's planet is known.
    /// </summary>
    public class CorporationMembersOnMapContextMenuOption : CorporationMembersBaseContextMenuOption
    {
        public override string OptionTitle => "corporationmembers_onmap";

        public override bool OptionIsAvailable => Info != null && Info.TargetInfo != null && Info.TargetInfo.PlanetId.HasValue;

        protected override bool OnOptionAvailableAndPressed()
        {
            GlobalMapModeHelper.ShowObjectOnMap(Info.TargetInfo.PlanetId.Value);
            return true;
        }
    }
}
