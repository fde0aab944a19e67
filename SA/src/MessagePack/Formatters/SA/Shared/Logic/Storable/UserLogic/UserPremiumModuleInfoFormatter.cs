/*
 * Converts UserPremiumModuleInfo to and from a six-element MessagePack array. Positions 0 to 4
 * hold five unsigned 32-bit counters, written and read directly; position 5 holds a
 * FreeDailyIncomeInfo, handled by the formatter the resolver supplies. Deserialize collects each
 * position into a local and assigns the properties at the end. The write order in Serialize and
 * the case numbers in Deserialize must stay paired.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic {
    public sealed class UserPremiumModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfo> {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver) {
            // A null value is written as one nil byte, and the method returns 1.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 6 matches the six writes that follow. Adding a field means raising
            // this number and adding a matching case below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // WriteUInt32 chooses the shortest MessagePack form for the value. Counters such as 0
            // or 100 take one byte, while uint.MaxValue takes five.
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.ForPay);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.ForFree);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.ForPayOverall);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.ForFreeOverall);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.SpentOverall);
            // The nested object's size is whatever its formatter reports. GetFormatterWithVerify
            // throws if the resolver cannot supply that formatter.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo>(formatterResolver).Serialize(ref bytes, offset, value.FreeDailyIncome, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            // The count read here controls the loop, independent of how many fields this type has.
            int length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // The counters default to 0 when a shorter stored array omits them. For example, a
            // stored array of 5 elements reads all five counters and leaves FreeDailyIncome null.
            uint __ForPay__ = default(uint);
            uint __ForFree__ = default(uint);
            uint __ForPayOverall__ = default(uint);
            uint __ForFreeOverall__ = default(uint);
            uint __SpentOverall__ = default(uint);
            global::SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo __FreeDailyIncome__ = default(global::SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo);

            for (int i = 0; i < length; i++) {
                int key = i;
                switch (key) {
                    case 0:
                        // Each read sets readSize to the length of the encoding it consumed; the
                        // loop adds that length to offset after the switch.
                        __ForPay__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __ForFree__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __ForPayOverall__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __ForFreeOverall__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __SpentOverall__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __FreeDailyIncome__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions past 5 are skipped whole, so a longer stored array still
                        // deserializes into these six properties.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Spans from the array header through the last element consumed.
            readSize = offset - startOffset;
            // The object is created only after the loop finishes, through its parameterless
            // constructor and property setters.
            var result = new global::SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfo();
            result.ForPay = __ForPay__;
            result.ForFree = __ForFree__;
            result.ForPayOverall = __ForPayOverall__;
            result.ForFreeOverall = __ForFreeOverall__;
            result.SpentOverall = __SpentOverall__;
            result.FreeDailyIncome = __FreeDailyIncome__;
            return result;
        }
    }
}
