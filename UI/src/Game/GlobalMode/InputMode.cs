/*
 * Selects touch or mouse input, with Touch as the default 0.
 */
namespace Game.GlobalMode
{
    public enum InputMode
    {
        Touch,
        Mouse
    }
}
