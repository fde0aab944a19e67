/*
 * Counts successful resource transports to other members of the user's corporation, fed by
 * TransportEvent from the user's global map warnings. Each qualifying report adds one, however
 * much was sent.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Reports.Flight.Transport;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class SendFinancialAssistanceUserQuest : UserQuest
    {
        public SendFinancialAssistanceUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            QntActionParams config = (QntActionParams)questContainer.QuestConfig.ActionParams;

            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Осуществить миссию «Перенос» с ресурсами другому игроку в рамках альянса в период выполнения Задания
        /// </summary>
        // зашиты config-а {0} - Quantity

        #endregion

        #region Properties

        public int Quantity { get; private set; }

        #endregion

        #region Methods

        public override void Bind()
        {
            QuestSystem.User.Context.GlobalMapWarnings.TransportEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.User.Context.GlobalMapWarnings.TransportEvent -= Check;
        }

        public override bool FirstCheck( User user )
        {
            return false;
        }

        private void Check( TransportReport report )
        {
            // All six conditions must hold: the mission is Transport, the opponent's corporation
            // equals the user's corporation name, the opponent has a different user id, the report
            // is not a self transport, the mission succeeded, and it delivered a positive resource
            // total. A successful transport of 0 resources adds nothing.
            if ( report.Mission == FlightMissionType.Transport
                 && report.OpponentParticipant.Corporation == QuestSystem.User.Corporations.Name
                 && report.OpponentParticipant.UserId != QuestSystem.User.Id
                 && !report.IsSelfTransport
                 && report.Success
                 && report.ResourcesReceived.Total > 0 )
                Progress.Add( 1 );

            // The completion check runs on every report, including those that added nothing.
            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
