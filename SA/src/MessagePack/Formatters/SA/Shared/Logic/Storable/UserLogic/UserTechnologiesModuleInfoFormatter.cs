/*
 * Converts UserTechnologiesModuleInfo to and from a three-element MessagePack array. Position 0
 * holds the list of ResearchSlotInfo, position 1 the list of TechnologyInfo and position 2 a
 * 16-bit ResearchIndex. Both lists go through formatters the resolver returns, and ResearchIndex
 * is written and read directly. Deserialize gathers the positions into locals before building the
 * object, so its case numbers must match the write order.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic {
    public sealed class UserTechnologiesModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfo> {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver) {
            // A null value becomes one nil byte, and Deserialize maps it back to null.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 3 equals the three writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // GetFormatterWithVerify throws if the resolver lacks a formatter for the list type.
            // The returned size advances offset past the entire list.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo>>(formatterResolver).Serialize(ref bytes, offset, value.SlotsInfo, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Technologies, formatterResolver);
            // WriteUInt16 uses the shortest form, so an index up to 127 takes one byte and 65535
            // takes three.
            offset += global::MessagePack.MessagePackBinary.WriteUInt16(ref bytes, offset, value.ResearchIndex);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            // The stored count, not the number 3, decides how many elements are read.
            int length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Both lists default to null, and ResearchIndex to 0, whenever their position is
            // missing from a shorter stored array.
            global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo> __SlotsInfo__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo>);
            global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.TechnologyInfo> __Technologies__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>);
            ushort __ResearchIndex__ = default(ushort);

            // For example, a stored array of 2 elements reads both lists and leaves ResearchIndex
            // 0. A stored array of 4 elements reads all three fields and skips the fourth.
            for (int i = 0; i < length; i++) {
                int key = i;
                switch (key) {
                    case 0:
                        __SlotsInfo__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Technologies__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ResearchIndex__ = global::MessagePack.MessagePackBinary.ReadUInt16(bytes, offset, out readSize);
                        break;
                    default:
                        // ReadNextBlock returns the full size of the unknown element, so the
                        // offset stays aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The total span consumed, header through last element.
            readSize = offset - startOffset;
            var result = new global::SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfo();
            result.SlotsInfo = __SlotsInfo__;
            result.Technologies = __Technologies__;
            result.ResearchIndex = __ResearchIndex__;
            return result;
        }
    }
}
