using MessagePack;

namespace SA.Common.Versioning
{
	/// <summary>
	/// Where a server listens. Port stays text, as the connection settings keep it.
	/// </summary>
	[MessagePackObject]
	public class ServerAddress
	{
		[Key(0)]
		public string Host { get; set; }

		[Key(1)]
		public string Port { get; set; }

		[Key(2)]
		public string Schema { get; set; }
	}

	/// <summary>
	/// The state of the player's game server. While it is paused, TechnicalMessage says why
	/// ("UPDATE_NEEDED" asks for a client update).
	/// </summary>
	[MessagePackObject]
	public class ServerStatus
	{
		[Key(0)]
		public bool IsCurrentlyPaused { get; set; }

		[Key(1)]
		public string TechnicalMessage { get; set; }

		[Key(2)]
		public ServerAddress GameServerAddress { get; set; }

		[Key(3)]
		public ServerAddress MessengerFrontendAddress { get; set; }
	}

	/// <summary>
	/// The master server's answer to ClientToBackendData.
	/// </summary>
	[MessagePackObject]
	public class RegistrationResponseData
	{
		[Key(0)]
		public int UserId { get; set; }

		[Key(1)]
		public string Token { get; set; }

		[Key(2)]
		public string RealmId { get; set; }

		[Key(3)]
		public bool IsFirstRegistration { get; set; }

		[Key(4)]
		public ServerStatus GameServerStatus { get; set; }
	}
}
