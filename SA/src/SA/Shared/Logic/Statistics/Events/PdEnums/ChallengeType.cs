/*
 * Statistics challenge types stored as a byte, with explicit values 0 to 3. They serialize through
 * EnumMember as none, personal, corporate or special.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("challenge_type/pd8")]
    public enum ChallengeType : byte
    {
        [EnumMember(Value = "none")]
        None = 0,
        [EnumMember(Value = "personal")]
        Personal = 1,
        [EnumMember(Value = "corporate")]
        Corporate = 2,
        [EnumMember(Value = "special")]
        Special = 3
    }
}
