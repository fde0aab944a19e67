/*
 * Claims the reward of every quest the user's quests report as completed, once the base cheat
 * check passes.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using System.Linq;

namespace SA.Shared.Logic.Commands.Cheats
{
    // Collect the rewards of all completed quests right now.
    [MessagePackObject]
    public class Cheat_CollectAllRewards : Cheat_EntityBaseCmd
    {
        public Cheat_CollectAllRewards()
        {
        }

        public override VoidResult Execute(User user)
        {
            var baseResult = base.Execute(user);
            if (baseResult.Failure)
                return baseResult;

            // Collect all quests rewards
            foreach (var quest in user.Quests.GetCompletedQuests().ToList())
            {
                // The completed quests are first copied into a list, so claiming a reward cannot
                // disturb the enumeration.
                quest.GetReward();
            }

            return VoidResult.CreateSuccess();
        }
    }
}
