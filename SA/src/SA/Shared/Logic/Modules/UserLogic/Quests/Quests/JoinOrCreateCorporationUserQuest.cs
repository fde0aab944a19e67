/*
 * Quest that counts corporation joins, starting with one step if the user is already in a
 * corporation. Once the quest is complete, it sets the user's join-or-create reward flag.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Quests;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class JoinOrCreateCorporationUserQuest : UserQuest
    {
        public JoinOrCreateCorporationUserQuest(UserQuestInfo questContainer) : base(questContainer)
        {
            var actionParams = (QntActionParams)questContainer.QuestConfig.ActionParams;
            Quantity = actionParams.Quantity;
        }

        public int Quantity { get; }

        public override void Bind()
        {
            QuestSystem.User.Context.CorporationWarnings.CorporationJoinedEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.User.Context.CorporationWarnings.CorporationJoinedEvent -= Check;
        }

        public override bool FirstCheck(User user)
        {
            if (user.Corporations.InCorporation)
            {
                // Current membership counts as a single step.
                Progress.Add(1);
            }

            UpdateRewardReceivedFlag();

            // FirstCheck reports completion but, unlike Check, does not call Finish.
            return IsComplete;
        }

        private void Check(IBasicCorporationInfo corporationInfo)
        {
            Progress.Add(1);

            UpdateRewardReceivedFlag();

            if (IsComplete)
            {
                Finish();
            }
        }

        /// <summary>
        /// Sets Corporations.IsJoinOrCreateRewardReceived under the user's SyncRoot lock, and only
        /// when the quest is complete, so partial progress never sets it.
        /// </summary>
        private void UpdateRewardReceivedFlag()
        {
            if (!IsComplete)
            {
                return;
            }

            User user = QuestSystem.User;

            lock (user.SyncRoot)
            {
                user.Corporations.IsJoinOrCreateRewardReceived = true;
            }
        }
    }
}
