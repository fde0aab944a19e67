using Client.Base;
using SA.Shared.Logic.Storable.Corporations;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// Moves the member one efficiency tier down. Offered to a viewer who may manage tiers, for another member who is
    /// not the leader and is above the lowest tier.
    /// </summary>
    public class CorporationMembersLowerTierContextMenuOption : CorporationMembersBaseContextMenuOption
    {
        public override string OptionTitle => "corporationmembers_lowertier";

        public override bool OptionIsAvailable =>
            Info != null && !Info.IsSelf && Info.TargetInfo != null && !Info.TargetIsLeader &&
            Info.InitiatorCan(CorporationPermissions.ManageEfficiencyTiers) &&
            Info.TargetInfo.EfficiencyTier > 0;

        protected override bool OnOptionAvailableAndPressed()
        {
            GameClient.Instance.CorporationSystem.Management.DecreaseEfficiencyTier(Info.TargetInfo.UserId, null);
            return true;
        }
    }
}
