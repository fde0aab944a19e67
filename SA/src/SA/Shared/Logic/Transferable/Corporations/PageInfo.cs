/*
 * Holds a Skip and Take pair for paging, serialized with MessagePack. The constructor sets both
 * values in one tuple assignment.
 */
using System.Runtime.CompilerServices;
using MessagePack;

namespace SA.Shared.Logic.Transferable.Corporations
{
	[MessagePackObject]
	public struct PageInfo
	{
		[Key(0)]
		public int Skip { get; set; }

		[Key(1)]
		public int Take { get; set; }

		public PageInfo(int skip, int take) => (Skip, Take) = (skip, take);
	}
}
