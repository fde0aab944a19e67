/*
 * Describes how a user's place changed, from becoming first to overtaking more participants.
 */
namespace QUATELOR.Popups
{
    public enum NotificationChangePlaceType
    {
        BecameFirst,
        WasFirstButGainPoints,
        GainPointButDidntOvertakeUser,
        OvertakeOneParticipant,
        OvertakeTwoParticipants,
        OvertakeFewParticipants,
        OvertakeMoreParticipants,
    }
}
