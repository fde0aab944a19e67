/*
 * Masks or detects listed words in text using one regex built from a word list, in which each
 * mapped Cyrillic letter can also match a look-alike Latin letter. Until Init gets a non-empty
 * list through the shared Instance, both checks pass text through unchanged. RemoveBadWords
 * replaces whole-word matches, while IsFine first strips separators so split-up words are still
 * caught.
 */
namespace Core.Utilities.Other
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    internal class ProfanityFilter
    {
        public class FilterConfig {
            public string ReplaceString { get; set; }
            public string[] BadWords { get; set; }
        }

        /// <summary>
        /// GetSubstitution escapes each alternative and appends \s*, so 'к' matches "к" or "k",
        /// either followed by optional whitespace.
        /// </summary>
        private readonly Dictionary<char, string[]> _charSubstitutions = new Dictionary<char, string[]>()
        {
            {'а', new[] {"а", "a"}},
            {'б', new[] {"б", "b"}},
            {'в', new[] {"в", "v"}},
            {'г', new[] {"г", "g"}},
            {'д', new[] {"д", "d"}},
            {'е', new[] {"e", "е"}},
            {'з', new[] {"з", "z"}},
            {'и', new[] {"и", "i"}},
            {'к', new[] {"к", "k"}},
            {'л', new[] {"л", "l"}},
            {'м', new[] {"м", "m"}},
            {'н', new[] {"н", "n"}},
            {'о', new[] {"о", "o"}},
            {'с', new[] {"с", "c"}},
            {'у', new[] {"у", "y"}},
        };

        private ProfanityFilter()
        {
            
        }

        public void Init(FilterConfig config)
        {
            if (config == null || config.BadWords == null || config.BadWords.Length < 1)
            {
                return;
            }

            var sb = new StringBuilder("(");
            foreach (var badWord in config.BadWords)
            {
                sb.Append("(");
                foreach (var c in badWord)
                {
                    // Each character group gets + so repeated letters still match, and a space
                    // gets * so it may be left out; 'о' becomes (о\s*|o\s*)+.
                    sb.Append($"({string.Join("|", GetSubstitution(c))})"+ (c == ' ' ? "*" : "+"));
                }

                // \S* lets any suffix follow the word up to a word boundary, so inflected forms
                // match too.
                sb.Append(")\\S*\\b");
                sb.Append("|");
            }

            // Drops the "|" left after the last word.
            sb.Remove(sb.Length - 1, 1);
            sb.Append(")");

            _replaceString = config.ReplaceString;
            _pattern = sb.ToString();
        }

        private string _pattern;
        private string _replaceString;

        private static ProfanityFilter _instance;
        public static ProfanityFilter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProfanityFilter();
                }
                return _instance;
            }
        }

        public string RemoveBadWords(string str)
        {
            if (_pattern == null)
            {
                return str;
            }

            // The leading \b makes a match start at a word start, so listed letters inside a
            // longer word stay.
            return Regex.Replace(str, "\\b" + _pattern, _replaceString, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        public bool IsFine(string str)
        {
            if (_pattern == null)
            {
                return true;
            }
            
            // Removing non-word characters and underscores joins "b.a.d" into "bad"; with no
            // leading \b, a listed word anywhere in the text fails the check.
            var cleanStr = Regex.Replace(str, "[\\W_]+", string.Empty);
            return !Regex.IsMatch(cleanStr, _pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }
        
        private string[] GetSubstitution(char @char)
        {
            if (_charSubstitutions.ContainsKey(@char))
            {
                return _charSubstitutions[@char].Select(c => Regex.Escape(c) + "\\s*").ToArray();
            }

            return new[] {@char.ToString()};
        }
    }
}
