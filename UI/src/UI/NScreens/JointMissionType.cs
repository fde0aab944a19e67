/*
 * Names joint mission kinds: Rally and Reinforce.
 */
namespace UI.NScreens
{
    public enum JointMissionType
    {
        Rally,
        Reinforce,
    }
}
