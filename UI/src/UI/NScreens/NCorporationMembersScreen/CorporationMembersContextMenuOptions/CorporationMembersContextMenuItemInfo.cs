using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// What the member row's context menu options are set up with: the member the menu is for and the viewer's own
    /// membership.
    /// </summary>
    public class CorporationMembersContextMenuItemInfo
    {
        public CorporationMemberInfo TargetInfo { get; set; }

        public UserCorporationMemberInfo InitiatorInfo { get; set; }

        /// <summary>
        /// The viewer is the corporation's leader.
        /// </summary>
        public bool CorporationCreator { get; set; }

        /// <summary>
        /// The menu is for the viewer's own row.
        /// </summary>
        public bool IsSelf { get; set; }

        public bool InitiatorCan(CorporationPermissions permission)
        {
            return CorporationCreator || (InitiatorInfo != null && (InitiatorInfo.Permissions & permission) == permission);
        }

        public bool TargetIsLeader => TargetInfo != null && TargetInfo.Rank == CorporationRank.Leader;
    }
}
