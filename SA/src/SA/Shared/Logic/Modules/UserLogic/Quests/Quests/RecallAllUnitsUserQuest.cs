/*
 * Counts mass garrison recalls: each BunkerRecallAllEvent raised by the user's local map warnings
 * adds one to progress. Bind and Unbind attach and detach the same private Check handler.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class RecallAllUnitsUserQuest : UserQuest
    {
        public RecallAllUnitsUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            QntActionParams config = (QntActionParams)questContainer.QuestConfig.ActionParams;

            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Выполнить массовый отзыв отряда(ов) гарнизона
        /// </summary>
        // зашиты config-а {0} - Quantity

        #endregion

        #region Properties

        public int Quantity { get; private set; }

        #endregion

        #region Methods

        public override void Bind()
        {
            // Subscribing twice without an Unbind in between would make each event add two.
            QuestSystem.User.Context.LocalMapWarnings.BunkerRecallAllEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.User.Context.LocalMapWarnings.BunkerRecallAllEvent -= Check;
        }

        public override bool FirstCheck( User user )
        {
            return false;
        }

        private void Check( User user )
        {
            // Progress grows by exactly one per event, no matter how many units were recalled; the
            // user argument is not read.
            Progress.Add( 1 );

            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
