/*
 * Names the boost category or bonus slot a screen can open at; None, value 0, is the default.
 */
namespace UI.NScreens.NBoostCategoriesScreen
{
    public enum StartShowingBoostCategoriesFrom
    {
        None,
        Shields,
        War,
        Peace,
        Superbeacon,
        FleetProductionBonusSlot,
        DefenseProductionBonusSlot,
        ResearchesBonusSlot,
        BuildingBonusSlot,
        TurretBonusSlot,
        UnitBonusSlot,
    }
}
