/*
 * Shared base of planet and NPC map state, holding planet id, score and timestamp. The MessagePack
 * Union tags 0 and 1 choose PlanetInfoDynamic or NpcInfo when deserializing.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePack.MessagePackObject]
	[MessagePack.Union(0, typeof(PlanetInfoDynamic))]
	[MessagePack.Union(1, typeof(NpcInfo))]
	public abstract class DynamicInfo
	{
		[Key(0)]
		public PlanetId PlanetId { get; set; }

		[Key(1)]
		public long Score { get; set; }

		[Key(2)]
		public DateTime TimeStamp { get; set; }
	}
}
