/*
 * Daily formula event kinds, numbered implicitly from None 0 to UnitRepair 6.
 */
namespace SA.Shared.Logic.Parameters
{
    public enum FormulaDailyEvent
    {
        None = 0,
        Pvp,
        Pve,
        BuildingConstruction,
        TechUpgrade,
        UnitProduction,
        UnitRepair
    }
}
