using MessagePack;

namespace SA.Common.Versioning
{
	/// <summary>
	/// One identity the player signs in with: the id the network (or the game, for QuickGuest)
	/// gave them.
	/// </summary>
	[MessagePackObject]
	public class SocialNetworkData
	{
		[Key(0)]
		public string Id { get; set; }

		[Key(1)]
		public AuthenticationType AuthType { get; set; }
	}
}
