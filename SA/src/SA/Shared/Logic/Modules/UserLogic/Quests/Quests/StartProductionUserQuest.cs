/*
 * Advances the quest by the number of units whose production was started, driven by
 * UnitsStartProducing events from the change-event container. Bind and Unbind use TargetId as the
 * subscription key. Check compares no id itself and expects the args it receives to be production
 * args.
 */
using System;

using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class StartProductionUserQuest : UserQuest, IQuestChangeEventHandler
    {
        public StartProductionUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            IdQntActionParams config = (IdQntActionParams)questContainer.QuestConfig.ActionParams;

            TargetId = config.TargetId;
            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Запустить производство юнитов заводом.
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
            QuestSystem.ChangeEventsContainer.Subscribe( QuestEventType.UnitsStartProducing, this, TargetId );
        }

        public override void Unbind()
        {
            QuestSystem.ChangeEventsContainer.Unsubscribe( QuestEventType.UnitsStartProducing, this, TargetId );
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


            // Amount is added per event, so starting batches of 3 and then 7 adds 10 in total.
            Progress.Add( iargs.Amount );

            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
