/*
 * Holds event tuning values: NPC and PvP coefficients, two percentages, offset timing values, an
 * array of per-event parameters, and coefficients for production, restore, tech and building
 * upgrades, plus a period type. Constructing an instance publishes it through the static Instance,
 * and GetEventParams looks up one entry of Events by its id.
 */
using System.Linq;

namespace SA.Shared.Logic.Parameters
{
    public class EventsParams : BaseParams
    {
        #region Singleton
        
        /// <summary>
        /// Assigned in the constructor, so it holds whichever instance was constructed last.
        /// </summary>
        public static EventsParams Instance { get; private set; }
        
        #endregion

        #region Main

        public double NpcLinCoef { get; set; }
        public double PvpLinCoef { get; set; }

        public double NpcPowCoef { get; set; }
        public double PvpPowCoef { get; set; }
        
        public double PercentToShowNextLeagueUserEvent { get; set; }
        public double PercentToShowNextLeagueCorporateEvent { get; set; }

        public int OffsetsUpdateDayStartTimeM { get; set; }
        public int OffsetUpdatePeriodM { get; set; }

        public EventParams[] Events;
        
        public EventsParams()
        {
            Instance = this;
        }

        public EventParams GetEventParams(int id)
        {
            // Linear search that yields null when Events is null or no entry has this EventId;
            // when ids repeat, the first match in array order wins.
            return this.Events?.FirstOrDefault(e => e.EventId == id);
        }

        
        #endregion

        #region Main
        
        // Production

        public double ProductionEventMetalCoef;
        public double ProductionEventPolymerCoef;
        public double ProductionEventAMCoef;
        
        // Restore

        public double RestoreEventMetalCoef;
        public double RestoreEventPolymerCoef;
        public double RestoreEventAMCoef;

        // Tech upgrade

        public double TechUpgradeLinCoef;
        public double TechUpgradePowCoef;

        // Bld upgrade

        public double BldUpgradeLinCoef;
        public double BldUpgradePowCoef;

        public EventPeriodType PeriodType;
        public int WholePeriodM;

        public enum EventPeriodType
        {
            Week,
            Day,
            Hour,
        }
        
        #endregion
    }
}
