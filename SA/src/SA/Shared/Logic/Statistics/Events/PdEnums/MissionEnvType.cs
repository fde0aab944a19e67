/*
 * Statistics mission environments stored as a byte, serialized as none, pve or pvp for values 0 to
 * 2.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("mission_env_type/pd8")]
    public enum MissionEnvType : byte
    {
        [EnumMember(Value = "none")]
        None = 0,
        [EnumMember(Value = "pve")]
        Pve = 1,
        [EnumMember(Value = "pvp")]
        Pvp = 2
    }
}
