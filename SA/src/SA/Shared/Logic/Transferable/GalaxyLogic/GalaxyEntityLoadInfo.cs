/*
 * Pairs a planet id with its polymorphic dynamic state, which MessagePack resolves through
 * DynamicInfo's union tags.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePackObject]
	public sealed class GalaxyEntityLoadInfo
	{
		[Key(0)]
		public PlanetId Id { get; set; }

		[Key(1)]
		public DynamicInfo Info { get; set; }
	}
}
