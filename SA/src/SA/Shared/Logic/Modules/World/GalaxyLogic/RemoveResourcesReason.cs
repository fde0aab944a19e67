/*
 * Reasons for removing resources, stored as a byte for IResourcesEntity.RemoveResources. Values
 * run implicitly from CaptureFromNpc 1 to Espionage 10.
 */
namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public enum RemoveResourcesReason : byte
    {
        None = 0,
        CaptureFromNpc,
        PvpReward,
        ForFuel,
        ForTransport,
        BuildStart,
        UnitProductionStart,
        ResearchStart,
        TwcRessurect,
        AdminAction,
        Espionage,
    }
}
