/*
 * Common participant data for reports, serialized at keys 0–4: planet id, name, power, stargate
 * flag and a report entity Guid. MessagePack writes union tags 0 and 1 to restore the NPC or user
 * subclass, so renumbering them would misread stored data. GetPower meets IPowerProvider by
 * returning the Power field as it stands.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Storable.Reports.Participants {
    [MessagePackObject]
    [Union(0, typeof(NpcParticipantInfo))]
    [Union(1, typeof(UserParticipantInfo))]
    public abstract class ParticipantInfo : IPowerProvider {
        [Key(0)]
        public PlanetId Id;
        [Key(1)]
        public string Name;
        [Key(2)]
        public long Power;
        [Key(3)]
        public bool HasStargate;
        [Key(4)]
        public System.Guid ReportEntityId;

        protected ParticipantInfo() {

        }

        protected ParticipantInfo(PlanetId id, string name, long power, bool hasStargate, System.Guid reportEntityId) {
            this.Id = id;
            this.Name = name;
            this.Power = power;
            this.HasStargate = hasStargate;
            this.ReportEntityId = reportEntityId;
        }

        public long GetPower() {
            return this.Power;
        }
    }
}
