/*
 * Statistics NPC factions stored as a byte and serialized in lowercase. Values 0 to 3 match
 * GalaxyLogic.NpcFaction, whose Outcasts 4 has no counterpart here.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("npc_faction/pd8")]
    public enum NpcFaction : byte
    {
        [EnumMember(Value = "none")] 
        None = 0,
        [EnumMember(Value = "metal")]
        Metal = 1,
        [EnumMember(Value = "polymer")]
        Polymer = 2,
        [EnumMember(Value = "antimatter")]
        Antimatter = 3
    }
}
