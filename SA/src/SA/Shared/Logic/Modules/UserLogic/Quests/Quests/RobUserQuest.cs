/*
 * Counts resources captured in won attacks. Only the attack report event is observed, and each
 * qualifying battle adds the floored total of captured resources to progress.
 */
using System;

using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class RobUserQuest : UserQuest
    {
        public RobUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            // The cast throws InvalidCastException for any other action-params type.
            TargetingQntActionParams config = (TargetingQntActionParams)questContainer.QuestConfig.ActionParams;

            Targeting = config.Targeting;
            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Украсть некоторое количество ресурсов в результате боя по ограблению игрока(ов) пиратами.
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
            QuestSystem.AttackReportEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.AttackReportEvent -= Check;
        }

        public override bool FirstCheck( User user )
        {
            return false;
        }

        public void Check( BattleReport report )
        {
            // Any result other than Win, or a defender type that the targeting rejects,
            // contributes nothing and also skips the completion check.
            if ( report.Result != BattleReport.ResultType.Win || !Targeting.Matches( report.Defender.Type ) )
                return;

            // Math.Floor drops the fraction before the int cast, so 1234.9 captured adds 1234, and
            // anything under 1 adds 0.
            Progress.Add( (int)Math.Floor( report.CapturedResources.Total ) );

            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
