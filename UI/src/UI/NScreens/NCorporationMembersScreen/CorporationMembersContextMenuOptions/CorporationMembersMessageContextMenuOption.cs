using Client.Base;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// Opens a private chat with the member; not offered on the viewer's own row.
    /// </summary>
    public class CorporationMembersMessageContextMenuOption : CorporationMembersBaseContextMenuOption
    {
        public override string OptionTitle => "corporationmembers_sendmessage";

        public override bool OptionIsAvailable => Info != null && !Info.IsSelf && Info.TargetInfo != null;

        protected override bool OnOptionAvailableAndPressed()
        {
            GameClient.Instance.ConversationsStarter.StartChat(Info.TargetInfo.ContactId);
            return true;
        }
    }
}
