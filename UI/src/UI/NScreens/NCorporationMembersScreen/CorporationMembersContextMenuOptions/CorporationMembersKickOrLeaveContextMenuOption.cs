/*
 * A context-menu entry on the corporation members list that either leaves the corporation or kicks
 * the selected member. Info decides the title and whether the entry is offered. Pressing the entry
 * shows a yes/no dialog, and only a Yes answer sends the request to the corporation system.
 */
using Client.Base;
using Core;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Shared.Logic.Storable.Corporations;
using UI.NDialogs.DialogYesNo;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// On the viewer's own row: leave the corporation. On another member's row: kick the member, offered to a viewer
    /// who may manage members, and never for the leader. Both ask for confirmation first.
    /// </summary>
    public class CorporationMembersKickOrLeaveContextMenuOption : CorporationMembersBaseContextMenuOption
    {
        /// <summary>
        /// Both values are locale keys; the title switches to "leave" only on the viewer's own row.
        /// </summary>
        public override string OptionTitle => Info != null && Info.IsSelf ? "corporationmembers_leave" : "corporationmembers_kick";

        /// <summary>
        /// The viewer's own row is always available. Another member's row needs a target who is not
        /// the leader and the ManageMembers permission.
        /// </summary>
        public override bool OptionIsAvailable =>
            Info != null && Info.TargetInfo != null &&
            (Info.IsSelf || (!Info.TargetIsLeader && Info.InitiatorCan(CorporationPermissions.ManageMembers)));

        protected override bool OnOptionAvailableAndPressed()
        {
            // Both values are read now, so the dialog callback acts on the row that was pressed
            // even if Info changes before the answer.
            var leave = Info.IsSelf;
            var userId = Info.TargetInfo.UserId;
            var text = NLocaleSystem.GetString(leave ? "corporationmembers_leave_confirm" : "corporationmembers_kick_confirm");

            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo,
                new YesNoDialogParameters(string.Empty, text, NLocaleSystem.GetString("Common_YesBtn"), NLocaleSystem.GetString("Common_NoBtn")),
                result =>
                {
                    // Closing the dialog in any other way, or answering No, does nothing.
                    var yesNo = result as YesNoDialogResult;
                    if (yesNo == null || !yesNo.YesClicked)
                    {
                        return;
                    }

                    var corporations = GameClient.Instance.CorporationSystem;
                    if (leave)
                    {
                        corporations.Actions.LeaveCorporation();
                    }
                    else
                    {
                        // The kick is sent with a null callback, so its result is not handled
                        // here.
                        corporations.Management.KickFromCorporation(userId, null);
                    }
                });
            // Returns as soon as the dialog is shown, before the player has answered.
            return true;
        }
    }
}
