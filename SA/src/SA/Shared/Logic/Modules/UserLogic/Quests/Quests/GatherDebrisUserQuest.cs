/*
 * Quest that adds the debris of each won battle to its progress, listening on
 * QuestSystem.AttackReportEvent while bound. FirstCheck returns false, so only battles after
 * binding count.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class GatherDebrisUserQuest : UserQuest
    {
        public GatherDebrisUserQuest(UserQuestInfo questContainer) : base(questContainer)
        {
            var actionParams = (QntActionParams)questContainer.QuestConfig.ActionParams;

            Quantity = actionParams.Quantity;
        }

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
            // Reports with any result other than Win are skipped, whatever debris they carry.
            if (report.Result != BattleReport.ResultType.Win)
            {
                return;
            }

            // Fractional debris is rounded down before it is added, so a total of 12.9 adds 12 and
            // a total under 1 adds nothing.
            Progress.Add((int) Math.Floor(report.Debris.Total));

            if (IsComplete)
            {
                Finish();
            }
        }
    }
}
