/*
 * Chooses between Single, the default 0, and Multiple.
 */
namespace Game.LocalMode.Behaviour.Buildings
{
    public enum Style
    {
        Single,
        Multiple
    }
}
