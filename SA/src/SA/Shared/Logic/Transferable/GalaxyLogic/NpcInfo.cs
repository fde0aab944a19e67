/*
 * NPC state on the galaxy map. It adds keys 3 to 9 after DynamicInfo's keys 0 to 2: SolarId,
 * level, faction, type, display priority, unique id and a destroyed flag.
 */
using System.Runtime.CompilerServices;
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePackObject]
	public class NpcInfo : DynamicInfo
	{
		[Key(3)]
		public PlanetId SolarId { get; set; }
		[Key(4)]
		public int      Level   { get; set; }

		[Key(5)]
		public NpcFaction Faction { get; set; }
		[Key(6)]
		public NpcType NpcType { get; set; }

		[Key(7)]
		public ushort ShowingPriority { get; set; }
		[Key(8)]
		public System.Guid NpcId { get; set; }
		[Key(9)]
		public bool IsDestroyed { get; set; }
	}
}
