/*
 * Report for the side that was spied on: who spied, the planet and user spied on, and enemy unit
 * counts, at keys 3 to 7. It extends Report directly, so it carries no flight id.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Participants;

namespace SA.Shared.Logic.Storable.Reports.Flight.Espionage
{
    [MessagePackObject(false)]
    public sealed class DefenderEspionageReport : Report
    {
        [Key(3)] public UserParticipantInfo InitiatorParticipantInfo;

        [Key(4)] public PlanetId SpiedPlanetId;
        [Key(5)] public int SpiedUserId;
        [Key(6)] public int EnemyUnitsCount;
        [Key(7)] public int EnemyDeadUnitsCount;

        public DefenderEspionageReport() { Type = ReportType.DefenderEspionage; }
    }
}
