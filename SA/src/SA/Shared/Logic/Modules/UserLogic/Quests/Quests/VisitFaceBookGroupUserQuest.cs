/*
 * Counts visits to a social network group. Each FaceBookGroupVisited event adds one, and
 * FirstCheck credits one more if the user's flag is already set. Bind and Unbind attach and detach
 * the parameterless Check handler.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class VisitFaceBookGroupUserQuest : UserQuest
    {
        public VisitFaceBookGroupUserQuest(UserQuestInfo questContainer)
            : base(questContainer)
        {
            // Quantity is get-only, so this constructor is the only place it can be assigned.
            QntActionParams config = (QntActionParams)questContainer.QuestConfig.ActionParams;

            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Интеграция с FaceBook: Вступить в группу (+1 к кол-ву выполнений задания)
        /// </summary>
        // зашиты config-а {0} - Quantity

        #endregion

        #region Propetries

        public int Quantity { get; }

        #endregion

        #region Methods

        public override void Bind()
        {
            QuestSystem.User.Context.SocialNetworksEvents.FaceBookGroupVisited += Check;
        }

        public override void Unbind()
        {
            QuestSystem.User.Context.SocialNetworksEvents.FaceBookGroupVisited -= Check;
        }

        public override bool FirstCheck(User user)
        {
            // Progress is added on every call while the flag is set, so calling FirstCheck twice
            // adds two. It returns IsComplete but does not call Finish itself.
            if (user.FaceBookGroupVisited)
                Progress.Add(1);

            return IsComplete;
        }

        private void Check()
        {
            Progress.Add(1);

            if(IsComplete)
                Finish();
        }

        #endregion
    }
}
