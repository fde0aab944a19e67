/*
 * Promo subscription point: None, OnStart or OnEnd.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public enum PromoSubscriptionType {
        None,
        OnStart,
        OnEnd,
    }
}
