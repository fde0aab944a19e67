/*
 * Statistics league change statuses stored as a byte: none 0, improval 1 and downgrade 2, using
 * these EnumMember strings when serialized.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("league_change_status/pd8")]
    public enum LeagueChangeStatus : byte
    {
        [EnumMember(Value = "none")]
        None = 0,
        [EnumMember(Value = "improval")]
        Improval = 1,
        [EnumMember(Value = "downgrade")]
        Downgrade = 2
    }
}
