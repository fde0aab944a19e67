/*
 * Builds report view data for a spy mission aimed at the current user: the player side is the
 * user's planet from the game client, and enemy identity and power come from the initiator's
 * participant info.
 */
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;


namespace UI.NScreens
{
    public class DefenderEspionageReportViewInfo : ReportViewInfo
    {
        public DefenderEspionageReportViewInfo(DefenderEspionageReport report) : base(report)
        {
            Player = new GalaxyEntityViewInfo(GameClient.Instance.User.Planets.Planet);
            Enemy = new GalaxyEntityViewInfo(report.InitiatorParticipantInfo);
            
            EnemyUserId = report.InitiatorParticipantInfo.UserId;
            EnemyEntityId = new ReportEntityId(report.InitiatorParticipantInfo);
            EnemyPower = report.InitiatorParticipantInfo.Power;
        }
    }
}
