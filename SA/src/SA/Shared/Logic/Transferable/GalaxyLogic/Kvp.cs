/*
 * Generic key-value pair serialized as a two-element MessagePack array. Only IntKvp is marked
 * MessagePackObject, and it inherits keys 0 and 1 from this base.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	public abstract class Kvp<TKey, TValue>
	{
		public Kvp() { }

		public Kvp(TKey key, TValue value)
		{
			Key = key;
			Value = value;
		}

		[MessagePack.Key(0)]
		public TKey Key { get; set; }

		[MessagePack.Key(1)]
		public TValue Value { get; set; }
	}

	[MessagePack.MessagePackObject]
	public sealed class IntKvp : Kvp<int, int>
	{
		public IntKvp() { }

		public IntKvp(int key, int value) : base(key, value) { }
	}
}
