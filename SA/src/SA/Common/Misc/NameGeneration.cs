using System.Text;

namespace SA.Common.Misc
{
    /// <summary>
    /// Builds pronounceable names from syllables drawn from the given generator, so a seeded
    /// generator always gives the same name.
    /// </summary>
    public static class NameGeneration
    {
        private static readonly string[] Onsets =
        {
            "b", "c", "d", "f", "g", "h", "k", "l", "m", "n", "p", "r", "s", "t", "v", "z",
            "br", "cr", "dr", "gr", "kr", "tr", "th", "st", "sh", "x"
        };

        private static readonly string[] Vowels = { "a", "e", "i", "o", "u", "y", "ae", "io", "ou" };

        private static readonly string[] Codas = { "", "", "", "n", "r", "s", "x", "th", "l" };

        /// <summary>
        /// Two or three syllables, capitalised, followed by the given postfix.
        /// </summary>
        public static string CreatePlanetName(IMonoGameRandom random, string postfix)
        {
            var builder = new StringBuilder();
            var syllables = random.Next(2, 4);
            for (var i = 0; i < syllables; i++)
            {
                builder.Append(Onsets[random.Next(Onsets.Length)]);
                builder.Append(Vowels[random.Next(Vowels.Length)]);
            }

            builder.Append(Codas[random.Next(Codas.Length)]);
            builder[0] = char.ToUpperInvariant(builder[0]);

            if (!string.IsNullOrEmpty(postfix))
            {
                builder.Append(postfix);
            }

            return builder.ToString();
        }
    }
}
