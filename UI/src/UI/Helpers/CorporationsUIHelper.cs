
namespace UI.Helpers
{
	/// <summary>
	/// UI helper of corporations
	/// </summary>
	public static class CorporationsUIHelper
	{
		/// <summary>
		/// Prepares corporation tag with special braces
		/// </summary>
		/// <param name="tag">Corporation tag</param>
		/// <returns>Prepared tag</returns>
		public static string PrepareTagWithBraces(string tag)
		{
			// A null or empty tag gives an empty string, so callers can concatenate the result
			// without checking it. The tag is upper-cased.
			return string.IsNullOrEmpty(tag) == false ? "[[i][/i]" + tag.ToUpper() + "]" : string.Empty;
		}

		/// <summary>
		/// Prepares corporation tag with special braces and space in the end
		/// </summary>
		/// <param name="tag">Corporation tag</param>
		/// <returns>Prepared tag</returns>
		public static string PrepareTagWithBracesAndSpace(string tag)
		{
			return string.IsNullOrEmpty(tag) == false ? "[[i][/i]" + tag.ToUpper() + "] " : string.Empty;
		}

		/// <summary>
		/// Same empty-tag rule as the square-brace form, but with round brackets and no inline
		/// markup.
		/// </summary>
		public static string PrepareTagWithRoundBraces(string tag)
		{
			return string.IsNullOrEmpty(tag) == false ? "(" + tag.ToUpper() + ")" : string.Empty;
		}
	}

}
