/*
 * Declares quest action parameters that expose a QuestTargeting value.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract
{
    public interface ITargetingQuestActionParams
    {
        QuestTargeting Targeting { get; }
    }
}
