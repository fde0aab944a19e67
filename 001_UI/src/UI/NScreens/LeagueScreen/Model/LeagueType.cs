namespace UI.NScreens.LeagueScreen.Model
{
    /// <summary>
    /// Whether a league ranks players or corporations.
    /// </summary>
    public enum LeagueType
    {
        Players,
        Corporations
    }
}
