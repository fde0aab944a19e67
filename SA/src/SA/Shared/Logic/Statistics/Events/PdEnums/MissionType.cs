/*
 * Statistics mission types stored as a byte, with values 0 to 9. EnumMember strings replace the
 * member names when serialized, and some use different words. ColonyEspionage writes colony_spy
 * and NpcEspionage writes npc_spy, while the rest are lowercase snake forms of their names.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("mission_type/pd8")]
    public enum MissionType : byte
    {
        [EnumMember(Value="none")] 
        None = 0,
        [EnumMember(Value="colony_attack")] 
        ColonyAttack = 1,
        [EnumMember(Value="npc_attack")] 
        NpcAttack = 2,
        [EnumMember(Value="colony_spy")] 
        ColonyEspionage = 3,
        [EnumMember(Value="npc_spy")] 
        NpcEspionage = 4,
        [EnumMember(Value = "interception")]
        Interception = 5,
        [EnumMember(Value = "transport")]
        Transport = 6,
        [EnumMember(Value = "defense")]
        Defense = 7,
        [EnumMember(Value = "spy_defense")]
        SpyDefense = 8,
        [EnumMember(Value = "bunker")]
        Bunker = 9
    }
}
