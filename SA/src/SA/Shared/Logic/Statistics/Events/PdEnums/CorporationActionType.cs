/*
 * Statistics corporation action types stored as a ushort, with explicit values 0 to 12. Each
 * EnumMember Value is the lowercase string a data-contract serializer writes for the member.
 * Several of these differ from the member name: InviteSent becomes player_invite_sent and
 * RequestAccepted becomes player_request_accepted. Matching on member names therefore will not
 * match the serialized form.
 */
using SA.Shared.Logic.Utilities;
using System.Runtime.Serialization;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    [DisplayEnumName("corporation_action/pd16")]
    public enum CorporationActionType : ushort
    {
        [EnumMember(Value = "none")]
        None = 0,
        [EnumMember(Value = "corporation_creation")]
        Creation = 1,
        [EnumMember(Value = "player_invite_accepted")]
        InviteAccepted = 2,
        [EnumMember(Value = "player_invite_declined")]
        InviteDeclined = 3,
        [EnumMember(Value = "player_invite_sent")]
        InviteSent = 4,
        [EnumMember(Value = "member_joined")]
        MemberJoined = 5,
        [EnumMember(Value = "member_kick")]
        MemberKick = 6,
        [EnumMember(Value = "member_left")]
        MemberLeft = 7,
        [EnumMember(Value = "new_leader")]
        NewLeader = 8,
        [EnumMember(Value = "news_updated")]
        NewsUpdated = 9,
        [EnumMember(Value = "player_request_sent")]
        RequestSent = 10,
        [EnumMember(Value = "player_request_accepted")]
        RequestAccepted = 11,
        [EnumMember(Value = "player_request_declined")]
        RequestDeclined = 12,
    }
}
