using SA.Common.Misc;

namespace Client.Wrappers.Tutorial
{
    /// <summary>
    /// Names a player who skipped the tutorial without choosing a name. The generator is seeded
    /// with the user id, so the same user always gets the same name.
    /// </summary>
    public static class BotNameGeneration
    {
        public static string CreateName(int userId)
        {
            return NameGeneration.CreatePlanetName(new MonoGameRandom(userId), string.Empty);
        }
    }
}
