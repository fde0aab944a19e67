/*
 * Planet state sent with MessagePack: owner, corporation, defeat and aggression times, stargate,
 * shield, MccLevel, report id and avatar. These use keys 3 to 16, after DynamicInfo's keys 0 to 2.
 * Base and derived members are written into one array, so a new field needs a key that no class in
 * the hierarchy already uses.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePackObject]
	public class PlanetInfoDynamic : DynamicInfo , IPlanetInfoDynamic
	{
		[Key(3)]
		public int UserId { get; set; }

		[Key(4)]
		public string UserName { get; set; }

		[Key(5)]
		public int CorporationId { get; set; }

		[Key(6)]
		public string CorporationName { get; set; }

		[Key(7)]
		public string CorporationTag { get; set; }

		[Key(8)]
		public CorporationFlag CorporationFlag { get; set; }

		[Key(9)]
		public DateTime LastDefeatTimeStamp { get; set; }

		[Key(10)]
		public bool HasStargate { get; set; }

		[Key(11)]
		public DateTime ShieldDisableUTC { get; set; }

		[Key(12)]
		public DateTime LastAggressiveActionTime { get; set; }

		[Key(13)]
		public PlanetShieldType ShieldType { get; set; }

		[Key(14)]
		public int MccLevel { get; set; }

		[Key(15)]
		public Guid ReportEntityId { get; set; }

		[Key(16)]
		public string AvatarUrl { get; set; }
	}
}
