/*
 * Radar range by level, stored as an array of int-to-int IntKvp pairs.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePackObject]
	public sealed class RadarInfo
	{
		[Key(0)]
		public IntKvp[] RangeByLevel { get; set; }
	}
}
