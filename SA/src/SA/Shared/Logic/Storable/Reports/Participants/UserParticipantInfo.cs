/*
 * User side of a report, adding user id, level, corporation tag and name, an optional corporation
 * flag and an avatar URI at keys 5–10 after the base's keys 0–4. The GalaxyEntity constructor
 * casts the entity to GalaxyPlanet. For any other entity, level becomes 0 and the corporation,
 * flag and avatar fields are null, while id, name, power, stargate flag and report entity id come
 * from the entity in every case.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using System;

namespace SA.Shared.Logic.Storable.Reports.Participants {
    [MessagePackObject]
    public sealed class UserParticipantInfo : ParticipantInfo {
        public UserParticipantInfo() {
        }

        /// <summary>
        /// reportUserId is stored as the base ReportEntityId. The base fields are set first, then
        /// the user-specific properties.
        /// </summary>
        public UserParticipantInfo(int userId, PlanetId id, string name, long power, int level,
            string corporation, string corporationName, CorporationFlag? corporationFlag, string avatarUri,
            bool hasStargate, System.Guid reportUserId) : base(
            id, name, power, hasStargate, reportUserId) {
            this.UserId = userId;
            this.Level = level;
            this.Corporation = corporation;
            this.CorporationName = corporationName;
            this.CorporationFlag = corporationFlag;
            this.AvatarUri = avatarUri;
        }

        /// <summary>
        /// The owner of a galaxy entity as known from the map; corporation, avatar and level
        /// (the MCC level) come from it when it is a planet.
        /// </summary>
        public UserParticipantInfo(GalaxyEntity entity) : this(entity.UserId, entity.Id, entity.UserName, entity.UserPower,
            (entity as GalaxyPlanet)?.MccLevel ?? 0, (entity as GalaxyPlanet)?.CorporationTag, (entity as GalaxyPlanet)?.CorporationName,
            (entity as GalaxyPlanet)?.CorporationFlag, (entity as GalaxyPlanet)?.AvatarUrl, entity.HasStargate, entity.ReportEntityId) {
        }

        /// <summary>
        /// NpcParticipantInfo also uses keys 5–7, which does not clash because each union case is
        /// written with its own layout.
        /// </summary>
        [Key(5)]
        public int UserId { get; set; }
        [Key(6)]
        public int Level { get; set; }
        [Key(7)]
        public string Corporation { get; set; }
        [Key(8)]
        public string CorporationName { get; set; }
        [Key(9)]
        public CorporationFlag? CorporationFlag { get; set; }
        [Key(10)]
        public string AvatarUri { get; set; }
    }
}
