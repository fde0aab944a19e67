using System.Collections.Generic;
using MessagePack;

namespace SA.Common.Versioning
{
	/// <summary>
	/// The sign-in request to the master server: who the device and player are and which build
	/// asks.
	/// </summary>
	[MessagePackObject]
	public class ClientToBackendData
	{
		public ClientToBackendData()
		{
			Identities = new List<SocialNetworkData>();
		}

		public ClientToBackendData(string deviceIdentifier) : this()
		{
			DeviceIdentifier = deviceIdentifier;
		}

		[Key(0)]
		public string DeviceIdentifier { get; set; }

		[Key(1)]
		public List<SocialNetworkData> Identities { get; set; }

		[Key(2)]
		public ClientPlatform Platform { get; set; }

		[Key(3)]
		public string NotificationToken { get; set; }

		/// <summary>
		/// "Any" lets the master choose the realm.
		/// </summary>
		[Key(4)]
		public string TargetRealm { get; set; }

		[Key(5)]
		public string BundleId { get; set; }

		[Key(6)]
		public string AdsId { get; set; }

		[Key(7)]
		public string AppVersion { get; set; }

		[Key(8)]
		public string SharedLogicVersion { get; set; }

		[Key(9)]
		public string DeviceName { get; set; }

		[Key(10)]
		public string DeviceModel { get; set; }
	}
}
