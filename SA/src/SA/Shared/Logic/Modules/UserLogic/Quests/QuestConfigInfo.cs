using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract;
using SA.Shared.Logic.Storable.Quests;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    /// <summary>
    /// MessagePack serialises by the numbered keys, so existing numbers must not be changed or
    /// reused.
    /// </summary>
    [MessagePackObject(false)]
    public sealed class QuestConfigInfo
    {
        /// <summary>
        /// Type of tutorial. Defines players which should have this quest
        /// </summary>
        [Key(0)]
        public TutorialType TutorialType { get; set; }

        /// <summary>
        /// Priority of quest for display
        /// </summary>
        [Key(1)]
        public int Priority { get; set; }

        /// <summary>
        /// Action params object
        /// </summary>
        [Key(2)]
        public QuestActionParams ActionParams { get; set; }

        /// <summary>
        /// Reward that player will get after he completes this task
        /// </summary>
        [Key(3)]
        public List<UserQuestRewardInfo> Reward { get; set; }
    }
}
