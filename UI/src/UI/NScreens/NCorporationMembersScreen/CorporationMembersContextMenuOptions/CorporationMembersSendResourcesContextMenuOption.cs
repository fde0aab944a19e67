using Core;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// Sending resources to a member; like sponsoring from the map popup, it shows "coming soon".
    /// </summary>
    public class CorporationMembersSendResourcesContextMenuOption : CorporationMembersBaseContextMenuOption
    {
        public override string OptionTitle => "corporationmembers_sendresources";

        public override bool OptionIsAvailable => Info != null && !Info.IsSelf;

        protected override bool OnOptionAvailableAndPressed()
        {
            MainApplication.Instance.MainVersioning.ShowComingSoon();
            return false;
        }
    }
}
