/*
 * Adds to quest progress the total number of units lost by the opponent in a battle, whatever
 * their ids, as long as the opponent's type passes the configured targeting. Attack and defend
 * report events both feed it, through CheckAttack and CheckDefense, which Bind attaches and Unbind
 * detaches as a pair.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class KillUserQuest : UserQuest
    {
        public KillUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            // The cast throws InvalidCastException for any other action-params type.
            TargetingQntActionParams config = (TargetingQntActionParams)questContainer.QuestConfig.ActionParams;

            Targeting = config.Targeting;
            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Уничтожить войска.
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
            QuestSystem.AttackReportEvent += CheckAttack;
            QuestSystem.DefendReportEvent += CheckDefense;
        }

        public override void Unbind()
        {
            QuestSystem.AttackReportEvent -= CheckAttack;
            QuestSystem.DefendReportEvent -= CheckDefense;
        }

        public override bool FirstCheck( User user )
        {
            return false;
        }

        public void CheckAttack( BattleReport report )
        {
            if ( !Targeting.Matches( report.Defender.Type ) )
                return;

            int killed = 0;

            // Every entry's Count is summed, so units {x,3},{y,5} give 8; an empty list adds 0.
            foreach ( var unit in report.Defender.DeadUnits )
                killed += unit.Count;

            Progress.Add( killed );

            if ( IsComplete )
                Finish();
        }

        public void CheckDefense( BattleReport report )
        {
            // In a defend report the opponent is the attacker, hence the side is swapped compared
            // with CheckAttack.
            if ( !Targeting.Matches( report.Attacker.Type ) )
                return;

            int killed = 0;

            foreach ( var unit in report.Attacker.DeadUnits )
                killed += unit.Count;

            Progress.Add( killed );

            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
