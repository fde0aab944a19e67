/*
 * Generates the next FPS threshold and reports whether the threshold may change.
 */
namespace Core.Hardware
{
    public interface IFpsEmulator
    {
        int GenerateNextFpsThreshold();

        bool CanChangeFpsThreshold();
    }
}
