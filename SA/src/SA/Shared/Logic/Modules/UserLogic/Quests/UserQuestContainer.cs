using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    /// <summary>
    /// A quest sent to the client together with the dependencies that must be met before it
    /// starts.
    /// </summary>
    [MessagePackObject]
    public sealed class UserQuestContainer
    {
        [Key(0)]
        public UserQuestInfo UserQuest { get; set; }

        [Key(1)]
        public IList<QuestDependencyInfo> Dependencies { get; set; }
    }
}
