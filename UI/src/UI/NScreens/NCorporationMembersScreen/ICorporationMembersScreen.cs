/*
 * Opens an interaction popup for a corporation member. It takes an action for closing, the
 * target's and initiator's member info, and the member's view.
 */
using System;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace UI.NScreens.NCorporationMembersScreen
{
    public interface ICorporationMembersScreen
    {
        void ShowInteractionPopupObject(Action onClosingAction,CorporationMemberInfo targetInfo, UserCorporationMemberInfo initiatorInfo, CorporationMemberView view);
    }
}
