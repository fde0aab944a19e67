/*
 * Names the two sides of the rally screen: Ally and Enemy.
 */
namespace UI.NScreens
{
    public enum RallyScreenSide
    {
        Ally,
        Enemy
    }
}
