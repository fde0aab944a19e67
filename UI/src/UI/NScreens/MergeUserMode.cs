/*
 * Names user merge modes: Single and Corporate.
 */
namespace UI.NScreens
{
    public enum MergeUserMode
    {
        Single,
        Corporate
    }
}
