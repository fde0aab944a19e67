/*
 * Converts a ResearchSlotInfo to and from a two-element MessagePack array in which position, not
 * name, identifies each field: IsBonus at 0 and ActionEntity at 1. Serialize writes the nested
 * ResearchInfo through the formatter the resolver returns, and Deserialize reads it back the same
 * way. Both methods must keep the same position order, or stored data will be misread.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic {
    public sealed class ResearchSlotInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo> {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo value, global::MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The one-byte fixed-array header holds counts up to 15. The 2 here must equal the
            // number of values written below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsBonus);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.ResearchInfo>(formatterResolver).Serialize(ref bytes, offset, value.ActionEntity, formatterResolver);
            // Returns the total bytes written: one header byte, one byte for the boolean, and
            // whatever the ResearchInfo formatter reports for ActionEntity.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            int length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            bool __IsBonus__ = default(bool);
            global::SA.Shared.Logic.Storable.UserLogic.ResearchInfo __ActionEntity__ = default(global::SA.Shared.Logic.Storable.UserLogic.ResearchInfo);

            // The loop index serves as the key. If a stored array has only 1 element, only IsBonus
            // is read and ActionEntity stays null. Elements past index 1 fall to the default
            // branch and are skipped whole.
            for (int i = 0; i < length; i++) {
                int key = i;
                switch (key) {
                    case 0:
                        __IsBonus__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 1:
                        __ActionEntity__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.ResearchInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // readSize reports the whole span consumed, header included, so the caller can move
            // past this object.
            readSize = offset - startOffset;
            var result = new global::SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo();
            result.IsBonus = __IsBonus__;
            result.ActionEntity = __ActionEntity__;
            return result;
        }
    }
}
