/*
 * Defines a command that claims a quest's reward. Validate requires the quest to be running and
 * complete. Execute runs the base checks, finds the quest again and calls its GetReward. A false
 * result from GetReward is reported as Quest_CannotGetReward. The quest is matched by QuestId
 * against the user's running quests.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Claims the reward of a finished quest, which then leaves the running quests.
    /// </summary>
    [MessagePackObject]
    public sealed class GetQuestRewardCmd : CommandBase
    {
        [Key(0)]
        public int QuestId { get; set; }

        public override VoidResult Execute(User user)
        {
            var originalResult = base.Execute(user);
            // A failure from the base command stops the claim before the quest is even looked up.
            if (originalResult.Failure)
            {
                return originalResult;
            }

            var quest = user.Quests.FindQuest(q => q.Id == QuestId);
            if (quest == null)
            {
                return VoidResult.CreateFailed(ErrorCode.Quest_Null, QuestId.ToString());
            }

            return quest.GetReward() ? ErrorCode.None : ErrorCode.Quest_CannotGetReward;
        }

        public override VoidResult Validate(User user)
        {
            var quest = user.Quests.FindQuest(q => q.Id == QuestId);
            if (quest == null)
            {
                // Validation failures are built with CreateFailedValidation, while failures during
                // execution use CreateFailed.
                return VoidResult.CreateFailedValidation(ErrorCode.Quest_Null, QuestId.ToString());
            }

            if (!quest.IsComplete)
            {
                return VoidResult.CreateFailedValidation(ErrorCode.Quest_NotCompletedYet, QuestId.ToString());
            }

            return ErrorCode.None;
        }
    }
}
