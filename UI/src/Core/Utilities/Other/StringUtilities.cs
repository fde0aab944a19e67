using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Core.Utilities.Other
{
    public static class StringUtilities
    {
        public static readonly Regex StartingSpaces = new Regex(@"^(\s+)");

        /// <summary>
        /// Null or empty gives an empty string; the postfix is added only when something was cut.
        /// </summary>
        public static string TrimByLength(string input, int size, string postfix)
        {
            if (string.IsNullOrEmpty(input))
            {
                return String.Empty;
            }
            
            return input.Length > size ? input.Substring(0, size) + postfix : input;
        }

        /// <summary>
        /// Swaps characters pairwise by position; when the lengths differ, the target comes back
        /// unchanged.
        /// </summary>
        public static string Replace(string target, string tokens, string tokensNew)
        {
            if (tokens.Length == tokensNew.Length)
            {
                for (int i = 0; i < tokens.Length; i++)
                {
                    target = target.Replace(tokens[i], tokensNew[i]);
                }
            }

            return target;
        }

        public static string RemoveCharacters(string target, string[] characters)
        {
            string result = target;
            for (int i = 0; i < characters.Length; i++)
            {
                result = result.Replace(characters[i], string.Empty);
            }

            return result;
        }

        /// <summary>
        /// The last chunk may be shorter: 10 characters in chunks of 4 gives 4, 4 and 2. The chunk
        /// size must be positive, or the loop never advances.
        /// </summary>
        public static IEnumerable<string> Split(string str, int chunkSize)
        {
            var list = new List<string>();
            for (int i = 0; i < str.Length; i += chunkSize)
                list.Add(str.Substring(i, Mathf.Min(chunkSize, str.Length - i)));

            return list;
        }

        public static string ReplaceMultipleSpaces(string source)
        {
            return Regex.Replace(source, @"\s+", " ");
        }

        /// <summary>
        /// Truncates an input string at the end of the word. This method ensures word-wrapping
        /// for truncated lines.
        /// 
        /// </summary>
        ///
        /// <param name="inputString">
        /// The string to truncate.
        /// </param>
        /// <param name="maxChars">
        /// Max number of allowed characters in a truncated string.
        /// </param>
        /// <param name="postfix">
        /// Postfix to append at the end of truncated words.
        /// </param>
        ///
        /// <param name="wordNumber">
        /// if string contain only one word, then limit chars to maxChars
        /// </param>
        ///
        /// <returns>
        /// Utility method for truncating string at the end of the word boundary.
        /// </returns>
        public static string TruncateLongStringAtWord(this string inputString, int maxChars, string postfix = "...", int wordNumber = 0)
        {
            // A limit of zero or less gives an empty string, even when the input is null.
            if (maxChars <= 0)
            {
                return string.Empty;
            }
            
            if(inputString == null || inputString.Length <= maxChars) 
                return inputString;

            // When the word count is at most wordNumber, the text is cut hard at maxChars and the
            // postfix is appended.
            if (wordNumber > 0)
            {
                var words = inputString.Split(' ');
                if (words.Length <= wordNumber)
                {
                    return inputString.Substring(0, maxChars).Trim() + postfix;
                }
            }

            var wrappedString = inputString;

            // find the last space before truncating
            var lastSpace = wrappedString.LastIndexOf(' ', maxChars);

            // if lastSpace == -1, the string does not contain any spaces (ex: Chinese language)
            // therefore we don't bother searching for the last space
            var truncateAt = lastSpace > 0 ? lastSpace : maxChars;

            // Trim any whitespaces at the end of the truncated string
            var truncatedString = wrappedString.Substring(0, truncateAt).Trim() + postfix;
                
            return truncatedString;
        }

        /// <summary>
        /// Both whitespace helpers use the shared leading-whitespace pattern.
        /// </summary>
        public static bool StartsWithWhitespace(string str)
        {
            return StartingSpaces.IsMatch(str);
        }

        public static string RemoveStartingSpaces(string str)
        {
            return StartingSpaces.Replace(str, string.Empty);
        }
        /// <summary>
        /// Tabs and vertical tabs become spaces, then runs of spaces collapse to one; newlines are
        /// kept.
        /// </summary>
        public static string StripWhiteSpace(string targetText)
        {
            targetText = targetText.Replace('\t', ' ');
            targetText = targetText.Replace('\v', ' ');
            targetText =  System.Text.RegularExpressions.Regex.Replace(targetText, @"( )+", @" ");
            return targetText;
        }
    }
}
