/*
 * Converts UserInventoryModuleInfo to and from an eight-element MessagePack array, with each
 * property at a fixed position from Items at 0 to UniqueRewards at 7. Serialize writes the header
 * and then each property in that order. Collections and reward types go through formatters looked
 * up in the resolver; only LastRewardIndex is written directly as an int. Deserialize walks the
 * array by position into locals and builds the object only at the end. Changing the order in one
 * method but not the other misreads existing data.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic {
    /// <summary>
    /// The formatter has no fields, so one instance can serve any number of calls.
    /// </summary>
    public sealed class UserInventoryModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfo> {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver) {
            // A null inventory becomes a single nil byte and the method returns 1. Deserialize
            // maps that byte back to null.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 8 equals the eight writes below. The one-byte fixed-array form can
            // only express counts up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // GetFormatterWithVerify throws when the resolver has no formatter for the type, so
            // every type used below must be resolvable through the resolver passed in. The ref
            // parameter lets the called formatter replace bytes with a larger array, and each
            // call's return value advances offset.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Planet.ItemInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Items, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Planet.BuffInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Buffs, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IDictionary<string, int>>(formatterResolver).Serialize(ref bytes, offset, value.UsedItemsCount, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<int>>(formatterResolver).Serialize(ref bytes, offset, value.GainedLeagueRewards, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<int>>(formatterResolver).Serialize(ref bytes, offset, value.GainedCorpLeagueRewards, formatterResolver);
            // Written inline rather than through the resolver. WriteInt32 picks the shortest
            // encoding, so 3 takes one byte and 1000 takes three.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.LastRewardIndex);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Rewards, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string[]>(formatterResolver).Serialize(ref bytes, offset, value.UniqueRewards, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            // ReadArrayHeader returns the element count and sets readSize to the length of the
            // header alone. That length is added before the first element is read.
            int length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Every local starts at its default. Properties missing from a shorter stored array
            // therefore come out as null collections, and LastRewardIndex comes out as 0.
            global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Planet.ItemInfo> __Items__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Planet.ItemInfo>);
            global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Planet.BuffInfo> __Buffs__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Planet.BuffInfo>);
            global::System.Collections.Generic.IDictionary<string, int> __UsedItemsCount__ = default(global::System.Collections.Generic.IDictionary<string, int>);
            global::System.Collections.Generic.IList<int> __GainedLeagueRewards__ = default(global::System.Collections.Generic.IList<int>);
            global::System.Collections.Generic.IList<int> __GainedCorpLeagueRewards__ = default(global::System.Collections.Generic.IList<int>);
            int __LastRewardIndex__ = default(int);
            global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo> __Rewards__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo>);
            string[] __UniqueRewards__ = default(string[]);

            // Each iteration reads element i at the current offset; the chosen case sets readSize,
            // which is then added to offset. For example, a stored array of 6 fills Items through
            // LastRewardIndex and leaves Rewards and UniqueRewards null.
            for (int i = 0; i < length; i++) {
                int key = i;
                switch (key) {
                    case 0:
                        __Items__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Planet.ItemInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Buffs__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Planet.BuffInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __UsedItemsCount__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IDictionary<string, int>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __GainedLeagueRewards__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<int>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __GainedCorpLeagueRewards__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<int>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __LastRewardIndex__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        __Rewards__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __UniqueRewards__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string[]>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Elements beyond index 7 are skipped with ReadNextBlock. It returns the size
                    // of the whole element, nested contents included, so the offset stays aligned
                    // for any element after it.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The final readSize is the full span from the array header to the end of the last
            // element, skipped ones included.
            readSize = offset - startOffset;
            // Properties are assigned only after every element has been read, so no object is
            // built if a read throws partway.
            var result = new global::SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfo();
            result.Items = __Items__;
            result.Buffs = __Buffs__;
            result.UsedItemsCount = __UsedItemsCount__;
            result.GainedLeagueRewards = __GainedLeagueRewards__;
            result.GainedCorpLeagueRewards = __GainedCorpLeagueRewards__;
            result.LastRewardIndex = __LastRewardIndex__;
            result.Rewards = __Rewards__;
            result.UniqueRewards = __UniqueRewards__;
            return result;
        }
    }
}
