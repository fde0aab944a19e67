/*
 * Kinds of quest dependency, numbered explicitly from None 0 to ScreenOpened 6.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies
{
    public enum DependencyType
    {
        None = 0,
        Building = 1,
        Technology = 2,
        QuestStarted = 3,
        QuestComplete = 4,
        QuestRewarded = 5,
        ScreenOpened = 6,
    }
}
