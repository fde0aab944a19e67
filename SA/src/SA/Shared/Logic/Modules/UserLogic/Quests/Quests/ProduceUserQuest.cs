/*
 * Advances the quest by the amount of units produced, driven by UnitsProduced events from the
 * quest system's change-event container. Bind and Unbind register and remove this object under the
 * TargetId key. Check itself compares no id, so TargetId is used only as that subscription key.
 */
using System;

using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class ProduceUserQuest : UserQuest, IQuestChangeEventHandler
    {
        public ProduceUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            IdQntActionParams config = (IdQntActionParams)questContainer.QuestConfig.ActionParams;

            TargetId = config.TargetId;
            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Произвести юниты.
        /// </summary>
        // зашиты config-а {0} - TargetId {1} - Quantity

        #endregion

        #region Properties

        public string TargetId { get; private set; }

        public int Quantity { get; private set; }

        #endregion

        #region Methods

        public override void Bind()
        {
            QuestSystem.ChangeEventsContainer.Subscribe( QuestEventType.UnitsProduced, this, TargetId );
        }

        public override void Unbind()
        {
            QuestSystem.ChangeEventsContainer.Unsubscribe( QuestEventType.UnitsProduced, this, TargetId );
        }

        public override bool FirstCheck( User user )
        {
            return false;
        }

        public void Check( QuestUserEventArgs e )
        {
            // Any args type other than ProductionEventArgs makes this cast throw
            // InvalidCastException.
            ProductionEventArgs iargs = (ProductionEventArgs)e;

            // Amount is added as is, so a batch of 5 adds 5.
            Progress.Add( iargs.Amount );

            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
