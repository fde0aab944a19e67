/*
 * Names a rally user's state; NoInfo, value 0, is the default.
 */
namespace UI.NScreens
{
    public enum RallyUserState
    { 
        NoInfo,
        Prepare,
        Ready,
        InFlight
    }
}
