/*
 * Holds two text-colour integers; const values are compiled into every caller, so a change takes
 * effect only where callers are rebuilt.
 */
namespace SA.Common
{
	public static class ColorConstants
	{
		public const int AdminTextColor   = 0x9932cc;
		public const int RegularTextColor = 0x13619d;
	}
}
