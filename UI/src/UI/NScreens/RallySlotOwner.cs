/*
 * Names who holds a rally slot: an ally, an enemy or the current user.
 */
namespace UI.NScreens
{
    public enum RallySlotOwner
    { 
        Ally,
        Enemy,
        CurrentUser
    }
}
