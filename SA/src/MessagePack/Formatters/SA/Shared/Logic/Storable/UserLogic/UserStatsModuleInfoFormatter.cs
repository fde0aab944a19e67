/*
 * Converts UserStatsModuleInfo to and from a thirteen-element MessagePack array, with each
 * property at a fixed position from WinsCount at 0 to ExpectedLoyalty at 12. Ints and bools are
 * written and read directly. MissionCounters, LastAggressiveActionTime and SumPlayedTime go
 * through resolver-supplied formatters, so their byte form depends on that resolver. Deserialize
 * reads by position into locals and builds the object last. Reordering one side alone shifts every
 * later field.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic {
    public sealed class UserStatsModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfo> {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver) {
            // A null value is stored as one nil byte, and the method returns 1.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Thirteen is within the 15 that the one-byte fixed-array header can express, so this
            // header form leaves room for at most two more fields.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 13);
            // Signed counts use the shortest encoding. 12 and -1 each take one byte as fixints,
            // while -100 takes two.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.WinsCount);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.DefeatsCount);
            // Keys are bytes and values unsigned counters. A null MissionCounters is passed to the
            // dictionary formatter unchanged.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IDictionary<byte, uint>>(formatterResolver).Serialize(ref bytes, offset, value.MissionCounters, formatterResolver);
            // Each boolean takes exactly one byte. Positions 3 to 6 and 8 to 10 therefore add
            // seven bytes in all.
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.Donated);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.UsedCheat);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.RateGraphicsRewardReceived);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.RateGameplayRewardReceived);
            // DateTime and TimeSpan are value types with no null case. Their encoded size is set
            // by the formatter the resolver returns.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref bytes, offset, value.LastAggressiveActionTime, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.MergeBreakingNewsSeen);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.MergeNewsSeen);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.FaceBookGroupVisited);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.TimeSpan>(formatterResolver).Serialize(ref bytes, offset, value.SumPlayedTime, formatterResolver);
            // ExpectedLoyalty is the last element, so a reader with fewer than 13 elements never
            // reaches it.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.ExpectedLoyalty);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            // readSize is set to the header length here and reused by every case below as that
            // element's length.
            int length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Locals hold defaults until their position is read: 0 for ints, false for bools,
            // default(DateTime), TimeSpan.Zero and a null dictionary.
            int __WinsCount__ = default(int);
            int __DefeatsCount__ = default(int);
            global::System.Collections.Generic.IDictionary<byte, uint> __MissionCounters__ = default(global::System.Collections.Generic.IDictionary<byte, uint>);
            bool __Donated__ = default(bool);
            bool __UsedCheat__ = default(bool);
            bool __RateGraphicsRewardReceived__ = default(bool);
            bool __RateGameplayRewardReceived__ = default(bool);
            global::System.DateTime __LastAggressiveActionTime__ = default(global::System.DateTime);
            bool __MergeBreakingNewsSeen__ = default(bool);
            bool __MergeNewsSeen__ = default(bool);
            bool __FaceBookGroupVisited__ = default(bool);
            global::System.TimeSpan __SumPlayedTime__ = default(global::System.TimeSpan);
            int __ExpectedLoyalty__ = default(int);

            // For example, a stored array of 8 elements fills positions 0 to 7, through
            // LastAggressiveActionTime. The three later flags stay false, SumPlayedTime stays zero
            // and ExpectedLoyalty stays 0.
            for (int i = 0; i < length; i++) {
                int key = i;
                switch (key) {
                    case 0:
                        __WinsCount__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __DefeatsCount__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __MissionCounters__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IDictionary<byte, uint>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Donated__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 4:
                        __UsedCheat__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 5:
                        __RateGraphicsRewardReceived__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 6:
                        __RateGameplayRewardReceived__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 7:
                        // Uses the same resolver lookup as Serialize, so the two must agree on the
                        // DateTime encoding.
                        __LastAggressiveActionTime__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __MergeBreakingNewsSeen__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 9:
                        __MergeNewsSeen__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 10:
                        __FaceBookGroupVisited__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 11:
                        __SumPlayedTime__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.TimeSpan>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 12:
                        __ExpectedLoyalty__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Positions 13 and above are skipped whole with ReadNextBlock, which keeps
                        // offset on element boundaries.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Total bytes consumed, from the array header to the end of the last element.
            readSize = offset - startOffset;
            // Properties are set only after every element is read, so a failed read leaves no
            // partly built object.
            var result = new global::SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfo();
            result.WinsCount = __WinsCount__;
            result.DefeatsCount = __DefeatsCount__;
            result.MissionCounters = __MissionCounters__;
            result.Donated = __Donated__;
            result.UsedCheat = __UsedCheat__;
            result.RateGraphicsRewardReceived = __RateGraphicsRewardReceived__;
            result.RateGameplayRewardReceived = __RateGameplayRewardReceived__;
            result.LastAggressiveActionTime = __LastAggressiveActionTime__;
            result.MergeBreakingNewsSeen = __MergeBreakingNewsSeen__;
            result.MergeNewsSeen = __MergeNewsSeen__;
            result.FaceBookGroupVisited = __FaceBookGroupVisited__;
            result.SumPlayedTime = __SumPlayedTime__;
            result.ExpectedLoyalty = __ExpectedLoyalty__;
            return result;
        }
    }
}
