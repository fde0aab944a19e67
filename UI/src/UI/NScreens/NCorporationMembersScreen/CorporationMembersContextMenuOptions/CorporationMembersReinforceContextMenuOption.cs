using Core;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// Reinforcing a member; like reinforcing from the map popup, it shows "coming soon".
    /// </summary>
    public class CorporationMembersReinforceContextMenuOption : CorporationMembersBaseContextMenuOption
    {
        public override string OptionTitle => "corporationmembers_reinforce";

        public override bool OptionIsAvailable => Info != null && !Info.IsSelf;

        protected override bool OnOptionAvailableAndPressed()
        {
            MainApplication.Instance.MainVersioning.ShowComingSoon();
            return false;
        }
    }
}
