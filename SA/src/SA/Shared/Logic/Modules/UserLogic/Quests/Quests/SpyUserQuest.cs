/*
 * Counts successful espionage missions against opponents of the configured kind, fed by the quest
 * system's spy report event through Check, which Bind attaches and Unbind detaches. Each report
 * classifies its opponent as Player or Npc, passes it through the targeting, and adds one per
 * accepted report.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Participants;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class SpyUserQuest : UserQuest
    {
        public SpyUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            // The cast throws InvalidCastException for any other action-params type.
            TargetingQntActionParams config = (TargetingQntActionParams)questContainer.QuestConfig.ActionParams;

            Targeting = config.Targeting;
            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Проводить разведку
        /// </summary>
        // зашиты config-а {0} - Targeting {1} - Quantity

        #endregion

        #region Properties

        public QuestTargeting Targeting { get; private set; }

        public int Quantity { get; private set; }

        #endregion

        #region Methods

        public override void Bind()
        {
            QuestSystem.SpyReportEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.SpyReportEvent -= Check;
        }

        public override bool FirstCheck( User user )
        {
            return false;
        }

        public void Check( EspionageReport report )
        {
            // Only a UserParticipantInfo is a Player; every other participant type is treated as
            // Npc.
            BattleReport.OpponentType opType = report.OpponentParticipant is UserParticipantInfo ? BattleReport.OpponentType.Player : BattleReport.OpponentType.Npc;

            // A failed mission never counts, even against a matching target, and it returns before
            // the completion check.
            if ( !report.Success || !Targeting.Matches( opType ) )
                return;

            // Progress grows by exactly one per successful report, so three successful missions
            // add 3.
            Progress.Add( 1 );

            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
