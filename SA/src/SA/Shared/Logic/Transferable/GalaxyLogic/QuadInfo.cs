/*
 * Planet and NPC states for one quad, together with a numeric timestamp for that quad.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePackObject]
	public sealed class QuadInfo
	{
		[Key(0)]
		public PlanetInfoDynamic[] PlanetInfos { get; set; }

		[Key(1)]
		public NpcInfo[] NpcInfos { get; set; }

		[Key(2)]
		public long Timestamp { get; set; }
	}
}
