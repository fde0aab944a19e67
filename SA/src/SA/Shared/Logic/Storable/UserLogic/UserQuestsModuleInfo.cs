/*
 * Quest state is split into an abstract base that holds completed quests at key 0 and a
 * serializable subclass that adds user quests at key 1.
 */
#region

using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    public abstract class UserQuestsModuleBase
    {
        protected UserQuestsModuleBase()
        {
        }

        [Key(0)]
        public IList<CompletedQuest> CompletedQuests { get; set; }
    }

    [MessagePackObject]
    public sealed class UserQuestsModuleInfo : UserQuestsModuleBase
    {
        public UserQuestsModuleInfo()
        {
        }

        [Key(1)]
        public IList<UserQuestInfo> UserQuests { get; set; }
    }
}
