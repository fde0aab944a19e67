/*
 * Game event kinds, explicit from 0 to 7, then implicit from 8 to 23 for ChangeState through
 * WorldBuildingPowerProces. The numbers differ from the statistics EventType, where UnitRepair is
 * 1, so casting between the two gives mismatched members.
 */
namespace SA.Shared.Logic.Parameters
{
    public enum EventType
    {
        Unknown             = 0,
        UnitConstruction    = 1,
        UnitRepair          = 2,
        BaseUpgrade         = 3,
        Pve                 = 4,
        Pvp                 = 5,
        MccUpgrade          = 6,
        PowerIncrease       = 7,
        ChangeState,
        CompleteProduction,
        CompleteQuest,
        CompleteRepair,
        Constructing,
        NpcAttack,
        Power,
        ProductionComplete,
        RESOURCE,
        Repair,
        RepairCapsules,
        Tap,
        TapOrDrag,
        UnitsProduction,
        UnitsRepair,
        WorldBuildingPowerProces,
    }
}
