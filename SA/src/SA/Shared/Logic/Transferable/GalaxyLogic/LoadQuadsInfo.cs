/*
 * Wraps an array of quad results, each holding its planets, NPCs and timestamp.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	[MessagePackObject]
	public sealed class LoadQuadsInfo
	{
		[Key(0)]
		public QuadInfo[] QuadInfos { get; set; }
	}
}
