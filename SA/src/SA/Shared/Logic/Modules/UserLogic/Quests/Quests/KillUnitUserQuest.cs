/*
 * Turns battle reports into quest progress by counting dead units of one configured unit id on the
 * opposing side. Bind attaches CheckAtk and CheckDef to the quest system's attack and defend
 * report events, and Unbind detaches the same two handlers, so the two calls must stay paired.
 * Each handler adds its count and then asks the base quest whether it is complete.
 */
using System;
using System.Linq;

using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class KillUnitUserQuest : UserQuest
    {
        public KillUnitUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            // The cast throws InvalidCastException if the quest config carries any other
            // action-params type.
            TargetingIdQntActionParams config = (TargetingIdQntActionParams)questContainer.QuestConfig.ActionParams;

            TargetId = config.TargetId;
            Targeting = config.Targeting;
            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Уничтожить юниты.
        /// </summary>
        // зашиты config-а {0} - Targeting {1} - Quantity {2} - TargetId

        #endregion

        #region Properties

        public string TargetId { get; private set; }

        public QuestTargeting Targeting { get; private set; }

        public int Quantity { get; private set; }

        #endregion

        #region Methods

        public override void Bind()
        {
            QuestSystem.AttackReportEvent += CheckAtk;
            QuestSystem.DefendReportEvent += CheckDef;
        }

        public override void Unbind()
        {
            QuestSystem.AttackReportEvent -= CheckAtk;
            QuestSystem.DefendReportEvent -= CheckDef;
        }

        public override bool FirstCheck( User user )
        {
            return false;
        }

        public void CheckAtk( BattleReport report )
        {
            // On an attack report the opponent is the defender, so its type is filtered and its
            // losses are counted; CheckDef mirrors this with the attacker.
            if ( !Targeting.Matches( report.Defender.Type ) )
                return;

            // Dead units {a,3},{b,2},{a,1} with TargetId "a" give 4. No match or an empty list
            // gives 0, which is still added and still followed by the completion check.
            int killed = report.Defender.DeadUnits.Where( unit => unit.Id == TargetId ).Sum( unit => unit.Count );

            Progress.Add( killed );

            if ( IsComplete )
                Finish();
        }

        public void CheckDef( BattleReport report )
        {
            if ( !Targeting.Matches( report.Attacker.Type ) )
                return;

            int killed = report.Attacker.DeadUnits.Where( unit => unit.Id == TargetId ).Sum( unit => unit.Count );

            Progress.Add( killed );

            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
