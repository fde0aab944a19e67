/*
 * Quality levels numbered 0 to 2, so a larger number means higher quality.
 */
namespace Game.GlobalMode.Visual.Miscellaneous
{
    public enum VisualQuality
    {
        Low     = 0,
        Medium  = 1,
        High    = 2
    }
}
