/*
 * Quest that counts won battles against defenders that match its Targeting, taking Targeting and
 * Quantity from TargetingQntActionParams. It listens on QuestSystem.AttackReportEvent between Bind
 * and Unbind, and since FirstCheck always returns false, only battles reported after binding
 * count.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class AttackUserQuest : UserQuest
    {
        public AttackUserQuest(UserQuestInfo questContainer) : base(questContainer)
        {
            // The cast throws InvalidCastException if the config holds any other params type.
            var actionParams = (TargetingQntActionParams)questContainer.QuestConfig.ActionParams;

            Targeting = actionParams.Targeting;
            Quantity = actionParams.Quantity;
        }

        public QuestTargeting Targeting { get; private set; }

        public int Quantity { get; private set; }

        public override void Bind()
        {
            QuestSystem.AttackReportEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.AttackReportEvent -= Check;
        }

        public override bool FirstCheck(User user)
        {
            return false;
        }

        public void Check(BattleReport report)
        {
            if (report.Result != BattleReport.ResultType.Win || !Targeting.Matches(report.Defender.Type))
            {
                return;
            }

            // Each qualifying report adds exactly one, whatever the size of the battle.
            Progress.Add(1);

            if (IsComplete)
            {
                Finish();
            }
        }
    }
}
