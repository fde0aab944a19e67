/*
 * Names send-fleet screen modes: fleet settings and unit details.
 */
namespace UI.NScreens
{
    public enum SendFleetScreenMode
    {
        FleetSettings,
        UnitDetails,
    }
}
