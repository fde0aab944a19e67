/*
 * Extends mission report handling so that, after the base handling of an attack battle report, a
 * destroyed NPC defender is passed to the INpcRemover and logged against the user id.
 */
using SA.Shared.Client.Context;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;

namespace SA.Shared.Client.NoticeSystem
{
    public sealed class ClientMissionReportHandler : MissionReportHandler
    {
        private readonly INpcRemover _npcRemover;

        public ClientMissionReportHandler(User user, INpcRemover npcRemover) : base(user)
        {
            if (npcRemover == null)
            {
                throw new System.ArgumentNullException("npcRemover");
            }

            _npcRemover = npcRemover;
        }

        protected override void ApplyAttackBattleReport(User user, BattleReport report)
        {
            base.ApplyAttackBattleReport(user, report);

            // Both conditions must hold: an NPC defender whose target survived, or a non-NPC
            // defender, changes nothing beyond the base handling.
            if (report.Defender.Type == BattleReport.OpponentType.Npc &&
                report.IsTargetDestroyed)
            {
                var destroyedNpcId = report.Defender.PlanetId;
                
                _npcRemover.MarkNpcDestroyed(destroyedNpcId);
                SharedLogs.Instance.Log("Destroyed NPC station at " + destroyedNpcId, user.Id);
            }
        }
    }
}
