namespace SA.Common.Misc
{
    /// <summary>
    /// Names for players that skip the tutorial without choosing one: a pronounceable name seeded by
    /// the user id and followed by that id, so a user always gets the same name and no two users
    /// share one.
    /// </summary>
    public static class BotNameGeneration
    {
        public static string CreateName(int userId)
        {
            return NameGeneration.CreatePlanetName(new MonoGameRandom(userId), userId.ToString());
        }
    }
}
