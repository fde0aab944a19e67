/*
 * Target platforms for global-mode input: Android, Ios or Standalone.
 */
namespace Game.GlobalMode
{
    public enum InputDevice
    {
        Android,
        Ios,
        Standalone
    }
}
