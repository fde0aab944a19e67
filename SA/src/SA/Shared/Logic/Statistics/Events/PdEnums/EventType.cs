/*
 * Statistics event types stored as a byte, with values 0 to 7, serialized by their EnumMember
 * strings. The numbers differ from Parameters.EventType: UnitRepair is 1 here but 2 there, and Pve
 * and Pvp are 3 and 4 here instead of 4 and 5.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("event_type/pd8")]
    public enum EventType : byte
    {
        [EnumMember(Value = "none")]
        None = 0,
        [EnumMember(Value = "unit_repair")]
        UnitRepair = 1,
        [EnumMember(Value = "unit_construction")]
        UnitConstruction = 2,
        [EnumMember(Value = "pve")]
        Pve = 3,
        [EnumMember(Value = "pvp")]
        Pvp = 4,
        [EnumMember(Value = "baseupgrade")]
        BaseUpgrade = 5,
        [EnumMember(Value = "mccupgrade")]
        MccUpgrade = 6,
        [EnumMember(Value = "powerincrease")]
        PowerIncrease = 7
    }
}
