/*
 * Reasons for adding resources, stored as a byte and passed to IResourcesEntity.AddResources.
 * Values are implicit, from Cheat 1 to AtlantisCut 14.
 */
namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public enum AddResourcesReason : byte
    {
        None = 0,
        Cheat,
        PvpReward,
        SelfTransport,
        AllyTransport,
        Item,
        Income,
        FleetReturn,
        BuildCancel,
        UnitProductionCancel,
        ResearchCancel,
        QuestReward,
        AdminAction,
        NpcAttackFailed,
        AtlantisCut,
    }
}
