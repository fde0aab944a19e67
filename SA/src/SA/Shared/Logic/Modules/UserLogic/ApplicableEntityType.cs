/*
 * Kind returned by IApplicableEntity.ApplicableType; None, value 0, is the default.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public enum ApplicableEntityType {
        None,
        Research,
        UnitProduction,
        DefenceUnitProduction,
        UnitRepair,
        CyberPlant,
        ProduceTechAssetUnits,
        TraderProduction,
    }
}
