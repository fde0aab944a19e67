/*
 * Extends a battle report with a BattleLoopStat and converts back to a plain BattleReport through
 * GetAsReport. The class has no MessagePackObject attribute, and its extra field has no Key.
 */
using MessagePack;
using Newtonsoft.Json;
using SA.Shared.Logic.Modules.Battle;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic;

namespace SA.Shared.Logic.Storable.Reports.Flight.Battle
{
    public class BattleResult : BattleReport
    {

            public BattleLoopStat BattleLoopStat;
        

        public BattleResult()
        {
            
        }

        /// <summary>
        /// Copies the members named in the initializer, plus the read state, into a new
        /// BattleReport whose constructor sets Type to Battle; BattleLoopStat is not carried over.
        /// Attacker, Defender and UserResources are class references, so the new report shares
        /// those objects with this result rather than holding copies.
        /// </summary>
        public BattleReport GetAsReport()
        {
            BattleReport report = new BattleReport
            {
                Attacker = Attacker,
                Defender = Defender,
                Mission = Mission,
                Result = Result,
                Id = Id,
                Debris = Debris,
                FlightId = FlightId,
                IsTargetDestroyed = IsTargetDestroyed,
                TimeCreatedUTC = TimeCreatedUTC,
                UserResources = UserResources,
                WasBattlePerformed = WasBattlePerformed
            };
            // The read flag is set through MarkAsUnread or MarkAsRead rather than in the
            // initializer.
            if (IsUnread)
            {
                report.MarkAsUnread();
            }
            else
            {
                report.MarkAsRead();
            }

            return report;

        }
    }
}
