/*
 * Orders league tiers from Blue to Diamond. None comes last, so default(LeagueLevel) is Blue, not
 * None.
 */
namespace UI.NScreens.LeagueScreen.Model
{
    public enum LeagueLevel
    {
        Blue,
        Bronze,
        Silver,
        Gold,
        Platinum,
        Diamond,
        None,
    }
}
