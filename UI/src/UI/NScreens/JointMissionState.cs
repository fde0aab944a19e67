/*
 * Names joint mission states, from Prepare through support request.
 */
namespace UI.NScreens
{
    public enum JointMissionState
    {
        Prepare,
        Ready,
        InFlight,
        SupportRequest,
    }
}
