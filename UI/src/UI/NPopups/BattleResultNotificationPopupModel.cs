/*
 * Builds the data the battle result popup shows from a BattleReport, seen from the signed-in
 * user's side. The constructor stores the report, and ProcessReport then works out whether the
 * user attacked and whether the outcome counts as a victory. It also computes the user's power
 * after the battle, the rank for that power, the power lost and the resources to show as reward.
 * If GameClient has no current user, every derived value keeps its default.
 */
using System;
using Client.Helpers;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NPopups
{
    public class BattleResultNotificationPopupModel
    {
        public readonly BattleReport Report;

        public long BattlePowerLoss;
        public long BattlePowerAfterBattle;
        public SA.Shared.Client.UserScoreRangs RankAfterBattle;
        public Resources Reward;

        /// <summary>
        /// True only when power dropped; a gain or no change gives a loss of zero or below.
        /// </summary>
        public bool HasLosses { get { return BattlePowerLoss > 0; } }
        public bool HasReward { get { return Math.Abs(Reward.Total) > double.Epsilon; } }
        public bool IsVictory { get; private set; }
        public bool IsAttacker { get; private set; }

        public BattleResultNotificationPopupModel(SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport report)
        {
            Report = report;
            ProcessReport();
        }

        private void ProcessReport()
        {
            var currentUser = GameClient.Instance.User;
            if (currentUser == null)
                return;

            var result = Report.Result;

            bool isAttacker = Report.Attacker.UserId == currentUser.Id;
            var ownSide = isAttacker
                ? Report.Attacker
                : Report.Defender;

            // The result is read from the attacker's side: Win means the attacker won, so a
            // defender counts as winning when the result is Defeat.
            bool isVictory = result == BattleReport.ResultType.Win && isAttacker ||
                             result == BattleReport.ResultType.Defeat && !isAttacker;

            IsVictory = isVictory;
            IsAttacker = isAttacker;

            // The power figures are the current user's own: Report.Attacker when the user attacked
            // and Report.Defender otherwise.
            BattlePowerAfterBattle = ownSide.GetPower() + ownSide.UserPowerDif;
            RankAfterBattle = UserHelper.GetRang(BattlePowerAfterBattle);
            // Negated so that a drop counts as a positive loss: a UserPowerDif of -150 gives a
            // loss of 150.
            BattlePowerLoss = -ownSide.UserPowerDif;

            if (IsVictory)
            {
                Reward = Report.CapturedDebris + Report.CapturedResources;
            }
            else if (IsAttacker)
            {
                // A defeated attacker is shown no reward.
                Reward = new Resources();
            }
            else
            {
                // A defeated defender's figure combines recycled debris minus captured debris with
                // the captured resources through Resources.SubstractionUnsafe.
                Reward = Resources.SubstractionUnsafe(Report.RecycledDebris - Report.CapturedDebris,
                    Report.CapturedResources);
            }
        }
    }
}
