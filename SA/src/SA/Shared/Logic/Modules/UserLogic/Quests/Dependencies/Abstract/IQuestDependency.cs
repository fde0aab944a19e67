/*
 * Quest dependency contract: it converts itself to a QuestDependencyInfo, checks completion
 * against a User, and exposes its event key.
 */
using SA.Shared.Logic.Transferable.Quests.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract
{
    public interface IQuestDependency
    {
        QuestDependencyInfo ToInfo();

        bool IsComplete(User user);

        QuestDependencyEventKey DependencyEventKey { get; }
    }
}
