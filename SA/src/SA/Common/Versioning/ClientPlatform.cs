/*
 * Lists client platforms with explicit values from 0 to 4; Unknown is 0 and therefore the default.
 */
namespace SA.Common.Versioning
{
	public enum ClientPlatform
	{
		Unknown = 0,
		iOS     = 1,
		Android = 2,
		Editor  = 3,
		Bot     = 4
	}
}
