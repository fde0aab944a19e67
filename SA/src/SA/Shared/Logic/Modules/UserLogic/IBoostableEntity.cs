/*
 * Boostable entity, tied to an int timeline through TimelineId.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public interface IBoostableEntity {
        BoostableEntityType BoostableType { get; }
        int TimelineId { get; }
    }
}
