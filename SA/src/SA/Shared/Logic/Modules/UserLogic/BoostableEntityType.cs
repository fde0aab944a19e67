/*
 * Kind returned by IBoostableEntity.BoostableType; None, value 0, is the default.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public enum BoostableEntityType {
        None,
        Construction,
        Research,
        UnitProduction,
        UnitRepair,
        RepairTimeline,
        Technology,
    }
}
