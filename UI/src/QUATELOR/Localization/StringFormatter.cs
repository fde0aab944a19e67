/*
 * Fills {tag} placeholders, where a tag is made of word characters, in localized strings, either
 * with one value for all tags or with values looked up by tag name.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace QUATELOR.Localization
{
    public class StringFormatter
    {
        private readonly Regex _expr = new Regex("{(?<tag>[\\w_]+)}");

        /// <summary>
        /// Every placeholder gets the same data; "{a} and {b}" with "x" gives "x and x".
        /// </summary>
        public string FormatString(string str, string data)
        {
            for (Match m = _expr.Match(str); m.Success; m = m.NextMatch())
            {
                str = str.Replace(m.Value, data);
            }

            return str;
        }

        /// <summary>
        /// Only tags that appear as dictionary keys are replaced; "{n} of {m}" with n set to 3
        /// gives "3 of {m}".
        /// </summary>
        public string FormatString(string str, Dictionary<string, string> dataDictionary)
        {
            foreach (var pair in dataDictionary)
            {
                // Matching restarts for each pair on the string as changed by the earlier pairs.
                var m = _expr.Match(str);

                while (m.Success)
                {
                    var moduleName = m.Groups["tag"].Value;

                    if (pair.Key != moduleName)
                    {
                        m = m.NextMatch();
                        continue;
                    }

                    str = str.Replace(m.Value, pair.Value);
                    m = m.NextMatch();
                }
            }

            return str;
        }
    }
}
