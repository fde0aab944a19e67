/*
 * Statistics environment ids stored as a byte, with values 0 to 5. Unlike the other statistics
 * enums here, the EnumMember strings keep mixed case. For example, IOS serializes as iOS and
 * GameServer as GameServer.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("env")]
     public enum Env : byte
     {
         [EnumMember(Value = "none")]
         None = 0,
         [EnumMember(Value = "Android")]
         Android = 1,
         [EnumMember(Value = "iOS")]
         IOS = 2,
         [EnumMember(Value = "Bot")]
         Bot = 3,
         [EnumMember(Value = "Editor")]
         Editor = 4,
         [EnumMember(Value = "GameServer")]
         GameServer = 5 
    }
}
