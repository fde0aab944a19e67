using MessagePack;
using SA.Shared.Logic.Storable.Quests;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    /// <summary>
    /// Stored state of a running quest: its id, its config and its progress.
    /// </summary>
    [MessagePackObject]
    public sealed class UserQuestInfo
    {
        [Key(0)]
        public QuestIdInfo QuestId { get; set; }

        [Key(1)]
        public QuestConfigInfo QuestConfig { get; set; }

        [Key(2)]
        public UserQuestProgressInfo Progress { get; set; }
    }
}
