/*
 * Lists score tiers; Admiral has no explicit value, so it follows Gold and becomes 3.
 */
namespace SA.Shared.Client
{
    public enum UserScoreRangs
    {
        Blue = 0,
        Silver = 1,
        Gold = 2,
        Admiral,
    }
}
