/*
 * Names whether a rally slot is empty or has a user.
 */
namespace UI.NScreens
{
    public enum RallySlotState
    { 
        Empty,
        HasUser
    }
}
