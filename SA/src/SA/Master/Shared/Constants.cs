/*
 * Holds the content-type string for MessagePack bodies as a const, which is compiled into callers.
 */
namespace SA.Master.Shared
{
	public static class Constants
	{
		public const string ContentType = "application/messagepack";
	}
}
