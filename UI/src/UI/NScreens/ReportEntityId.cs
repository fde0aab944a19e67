/*
 * Reduces a battle opponent, a report participant or a galaxy entity to a user id or a pirate
 * planet id, so report entries can be matched with == and !=; each constructor sets at most one
 * id.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Participants;

namespace UI.NScreens {
    public class ReportEntityId {
        public ReportEntityId(BattleReport.Opponent opponent) {
            // An opponent with a faction counts as a pirate and is keyed by its planet id;
            // otherwise it is keyed by its user id.
            if(opponent.Faction.HasValue) {
                PirateId = opponent.PlanetId;
            } else {
                UserId = opponent.UserId;
            }
        }

        public ReportEntityId(ParticipantInfo participant) {
            var user = participant as UserParticipantInfo;
            var npc = participant as NpcParticipantInfo;
            
            if(user != null) {
                UserId = user.UserId;
            } else if(npc != null) {
                PirateId = npc.Id;
            }
        }

        public ReportEntityId(GalaxyEntity entity){
            var planet = entity as GalaxyPlanet;
            var station = entity as NpcStation;
            
            // An uncolonized planet or an unmatched entity leaves both ids null.
            if(planet != null && planet.IsColonized){
                UserId = planet.UserId;
            } else if(station != null){
                PirateId = station.Id;
            }
        }

        public int? UserId { get; }
        public PlanetId? PirateId { get; }

        /// <summary>
        /// Both sides must carry the same kind of id to be equal: a user id against a pirate id,
        /// null operands or ids left empty give false.
        /// </summary>
        public static bool operator ==(ReportEntityId a, ReportEntityId b){
            if((object)a == null || (object)b == null){
                return false;
            }

            if(a.UserId != null && b.UserId != null){
                return a.UserId == b.UserId;
            }
            
            if(a.PirateId != null && b.PirateId != null){
                return a.PirateId == b.PirateId;
            }

            return false;
        }
        
        public static bool operator !=(ReportEntityId a, ReportEntityId b){
            return !(a == b);
        }
    }
}
