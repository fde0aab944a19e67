/*
 * NPC side of a report, adding level, faction and NPC type at keys 5–7 after ParticipantInfo's
 * keys 0–4. Both station constructors forward to the full constructor with hasStargate false and
 * the station's NpcId as the report entity id. The first takes power from station.UserPower and
 * the second from the caller.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Storable.Reports.Participants {
    [MessagePackObject]
    public class NpcParticipantInfo : ParticipantInfo {
        [Key(5)]
        public int Level;
        [Key(6)]
        public NpcFaction Faction;
        [Key(7)]
        public NpcType NpcType;

        public NpcParticipantInfo() {
        }

        public NpcParticipantInfo(NpcStation station) : this(station.Id, station.Name, station.UserPower,
            station.Level, station.Faction, station.NpcType, false, station.NpcId) {
        }

        public NpcParticipantInfo(NpcStation station, int power) : this(station.Id, station.Name, power, station.Level,
            station.Faction, station.NpcType, false, station.NpcId) {
        }

        public NpcParticipantInfo(PlanetId id, string name, long power, int level, NpcFaction faction, NpcType npcType,
            bool hasStargate, System.Guid npcId) : base(id, name, power, hasStargate, npcId) {
            Level = level;
            Faction = faction;
            NpcType = npcType;
        }
    }
}
