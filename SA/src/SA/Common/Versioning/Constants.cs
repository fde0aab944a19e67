/*
 * Holds a version string; being const, it is compiled into every caller.
 */
namespace SA.Common.Versioning
{
	public static class Constants
	{
		public const string DevSharedLogicVersion = "0.0.0.0";
	}
}
