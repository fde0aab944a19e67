namespace UI.NScreens.LeagueScreen.Model
{
    /// <summary>
    /// Whether a league ranks players or corporations.
    /// </summary>
    public enum LeagueType
    {
        Players,
        Corporations,

        // Other names that callers use for the same two kinds.
        Users = Players,
        Player = Players,
        Personal = Players,
        Regular = Players,
        Corporation = Corporations,
        Corporate = Corporations,
        Solo = Players,
    }
}
