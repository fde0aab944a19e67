/*
 * Quest event kinds stored as a byte, so values must stay within 0 to 255. They are numbered
 * explicitly from 0 to 7.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    public enum QuestEventType : byte
    {
        None = 0,
        QuestStarted = 1,
        QuestCompleted = 2,
        QuestRewardClaimed = 3,
        BuildingBuiltOrUpgraded = 4,
        TechnologyResearched = 5,
        UnitsStartProducing = 6,
        UnitsProduced = 7,
    }
}
