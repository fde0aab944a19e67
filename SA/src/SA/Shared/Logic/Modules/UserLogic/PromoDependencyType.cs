/*
 * What a promo depends on; None is the default.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public enum PromoDependencyType {
        None,
        PromoBought,
        Building,
        Technology,
        QuestRewarded,
    }
}
