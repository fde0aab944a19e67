/*
 * Entity that reports whether it is applied and its kind.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public interface IApplicableEntity {
        bool IsApplied { get; }
        ApplicableEntityType ApplicableType { get; }
    }
}
