/*
 * Statistics item types stored as a ushort, with values 0 to 4. They serialize through EnumMember
 * as none, booster, time_skip, resource_pack or ship_pack.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("item_type/pd16")]
    public enum ItemType : ushort
    {
        [EnumMember(Value = "none")]
        None = 0,
        [EnumMember(Value = "booster")]
        Booster = 1,
        [EnumMember(Value = "time_skip")]
        TimeSkip = 2,
        [EnumMember(Value = "resource_pack")]
        ResourcePack = 3,
        [EnumMember(Value = "ship_pack")]
        ShipPack = 4
    }
}
