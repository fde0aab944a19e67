/*
 * Completes once a configured technology reaches a configured level, either already at the start
 * or later through TechnologyResearched events keyed by TargetId. Neither path touches Progress;
 * both compare levels directly.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class TechnologyUserQuest : UserQuest, IQuestChangeEventHandler
    {
        public TechnologyUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            IdLvlActionParams config = (IdLvlActionParams)questContainer.QuestConfig.ActionParams;

            TargetId = config.TargetId;
            Level = config.Level;
        }

        #region Description

        /// <summary>
        /// Исследовать технологии.
        /// </summary>
        // зашиты config-а {0} - TargetId {1} - Level

        #endregion

        #region Properties

        public string TargetId { get; private set; }

        public int Level { get; private set; }

        #endregion

        #region Methods

        public override void Bind()
        {
            QuestSystem.ChangeEventsContainer.Subscribe( QuestEventType.TechnologyResearched, this, TargetId );
        }

        public override void Unbind()
        {
            QuestSystem.ChangeEventsContainer.Unsubscribe( QuestEventType.TechnologyResearched, this, TargetId );
        }

        public override bool FirstCheck( User user )
        {
            // Returns true when the user's current level of TargetId is already at or above Level,
            // for example Level 3 with a current level of 4.
            return Level <= user.Technologies.GetTechnologyLevel( TargetId );
        }

        public void Check( QuestUserEventArgs e )
        {
            EntityEventArgs args = (EntityEventArgs)e;

            // With Level 3, an event at level 2 is ignored, while one at level 3 or higher calls
            // Finish.
            if ( Level <= args.EntityLevel )
                Finish();
        }

        #endregion
    }
}
