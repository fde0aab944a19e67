/*
 * Declares a quest dependency that exposes an integer Level requirement.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract
{
    public interface ILevelQuestDependency
    {
        int Level { get; }
    }
}
