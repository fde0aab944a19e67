using Client.Base;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// Moves the member one efficiency tier up. Offered to a viewer who may manage tiers, for another member who is
    /// not the leader and is below the top tier (the same bound as the row's raise-up mark). The members screen
    /// moves the row when the tier-changed warning comes.
    /// </summary>
    public class CorporationMembersRaiseTierContextMenuOption : CorporationMembersBaseContextMenuOption
    {
        public override string OptionTitle => "corporationmembers_raisetier";

        public override bool OptionIsAvailable =>
            Info != null && !Info.IsSelf && Info.TargetInfo != null && !Info.TargetIsLeader &&
            Info.InitiatorCan(CorporationPermissions.ManageEfficiencyTiers) &&
            Info.TargetInfo.EfficiencyTier < GameParams.Instance.GetMaxCorporationEfficiencyTier() - 1;

        protected override bool OnOptionAvailableAndPressed()
        {
            GameClient.Instance.CorporationSystem.Management.IncreaseEfficiencyTier(Info.TargetInfo.UserId, null);
            return true;
        }
    }
}
