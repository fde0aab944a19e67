/*
 * Names whose flight is shown: the player's, an ally's or an enemy's.
 */
namespace UI.NScreens
{
    public enum FlightOwner
    {
        Player,
        Ally,
        Enemy
    }
}
