/*
 * A map rectangle given by its top-left planet id and a width and height, each limited to 0 to
 * 65535 by ushort.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePackObject]
	public sealed class ZoomCmdInfo
	{
		[Key(0)]
		public PlanetId LeftTop { get; set; }

		[Key(1)]
		public ushort Width { get; set; }

		[Key(2)]
		public ushort Height { get; set; }
	}
}
