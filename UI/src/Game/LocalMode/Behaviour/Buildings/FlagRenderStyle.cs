/*
 * Draws a flag either Direct, the default, or Inverted.
 */
namespace Game.LocalMode.Behaviour.Buildings
{
    public enum FlagRenderStyle
    {
        Direct,
        Inverted
    }
}
