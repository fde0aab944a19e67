/*
 * Names the steps of a rate-us flow, from offer to next time.
 */
namespace UI.NScreens
{
    public enum RateUsMode
    {
        Offer,
        Questions,
        GooglePlay,
        NextTime
    }
}
