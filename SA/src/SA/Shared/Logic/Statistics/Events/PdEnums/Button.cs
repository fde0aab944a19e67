/*
 * Statistics button ids stored as a ushort. Each EnumMember Value, such as messenger_send, is what
 * data-contract serialization writes in place of the member name.
 */
using System.Runtime.Serialization;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("button/pd16")]
    public enum Button : ushort
    {
        [EnumMember(Value = "none")] 
        None = 0,
        [EnumMember(Value = "messenger_send")]
        MessengerSend = 1,
        [EnumMember(Value = "promo_widget")]
        PromoWidget = 2,
        [EnumMember(Value = "reward_widget")]
        RewardWidget = 3
    }
}
