/*
 * A quest dependency that exposes a TargetId whose type T is covariant.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract
{
    public interface ITargetIdQuestDependency<out T>
    {
        T TargetId { get; }
    }
}
