/*
 * Builds one string from a list of tags: the opening tags in order, then the text, then the
 * closing tags in reverse, so that the tags nest correctly.
 */
using System.Collections.Generic;
using System.Text;

namespace QUATELOR.Common.Helpers.BBCode
{
    /// <summary>
    /// Wraps text in NGUI markup tags: the first tag of the style is the outermost.
    /// </summary>
    public static class BBCodeTagHelper
    {
        public static string ApplyStyleToText(string text, IEnumerable<IBBCodeTag> style)
        {
            if (style == null)
            {
                return text;
            }

            var opening = new StringBuilder();
            var closing = new List<string>();
            foreach (var tag in style)
            {
                if (tag == null)
                {
                    continue;
                }

                opening.Append(tag.OpeningTag);
                closing.Add(tag.ClosingTag);
            }

            // A null style, an empty one, or one made only of null tags leaves the text unchanged.
            if (closing.Count == 0)
            {
                return text;
            }

            // For tags A then B the result is A-open, B-open, text, B-close, A-close.
            closing.Reverse();
            return opening + text + string.Concat(closing);
        }
    }
}
