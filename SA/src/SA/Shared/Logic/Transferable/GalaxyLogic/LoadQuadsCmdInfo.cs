using MessagePack;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	/// <summary>
	/// Request for map quads; Timestamps presumably pairs with NodesAddresses by index.
	/// </summary>
	[MessagePackObject]
	public sealed class LoadQuadsCmdInfo
	{
		[Key(0)]
		public byte[][] NodesAddresses { get; set; }

		[Key(1)]
		public long[] Timestamps { get; set; }

		/// <summary>
		///    Если true - на нагрузку будет наложен лимит, иначе будут загружены все сущности.
		/// </summary>
		[Key(2)]
		public bool LimitLoadedEntities { get; set; }
	}
}
