/*
 * Names renderer groups: None by default, or Building.
 */
namespace Game.LocalMode.Visual
{
    public enum RendererGroupName
    {
        None,
        Building
    }
}
