/*
 * Statistics combatant roles stored as a byte. They serialize through EnumMember as none, attacker
 * or defender for values 0 to 2.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("combatant_type/pd8")]
     public enum CombatantType : byte
     {
         [EnumMember(Value = "none")]
         None = 0,
         [EnumMember(Value = "attacker")]
         Attacker = 1,
         [EnumMember(Value = "defender")]
         Defender = 2
     }
}
