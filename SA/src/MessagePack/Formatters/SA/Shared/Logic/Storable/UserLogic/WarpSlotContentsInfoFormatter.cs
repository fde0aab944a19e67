/*
 * Converts WarpSlotContentsInfo to and from a three-element MessagePack array. Units sits at 0 and
 * UnitsMoved at 1, both lists of UnitInfo handled by the same resolver-supplied formatter;
 * FlightId, written directly as an int, sits at 2. Deserialize reads the positions into locals and
 * assigns the properties after the loop, so its case numbers must follow the write order.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic {
    public sealed class WarpSlotContentsInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.WarpSlotContentsInfo> {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.WarpSlotContentsInfo value, global::MessagePack.IFormatterResolver formatterResolver) {
            // A null value becomes a single nil byte, and the method returns 1.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 3 equals the three writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // Units and UnitsMoved use one formatter type, so their encodings look alike. Only
            // their positions, 0 and 1, distinguish them on read.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Units, formatterResolver);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Serialize(ref bytes, offset, value.UnitsMoved, formatterResolver);
            // WriteInt32 picks the shortest encoding, so a FlightId of 5 takes one byte and 70000
            // takes five.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.FlightId);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.WarpSlotContentsInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            // readSize here is the header length, added before the first element is read.
            int length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Lists default to null and FlightId to 0 for positions missing from a shorter stored
            // array.
            global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo> __Units__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);
            global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo> __UnitsMoved__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);
            int __FlightId__ = default(int);

            // For example, a stored array of 2 elements reads both lists and leaves FlightId 0.
            // Extra elements past position 2 go to the default branch.
            for (int i = 0; i < length; i++) {
                int key = i;
                switch (key) {
                    case 0:
                        __Units__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __UnitsMoved__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __FlightId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // ReadNextBlock returns the whole element's size, keeping offset on the
                        // next element boundary.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Total bytes consumed, header included, so the caller can continue after this object.
            readSize = offset - startOffset;
            var result = new global::SA.Shared.Logic.Storable.UserLogic.WarpSlotContentsInfo();
            result.Units = __Units__;
            result.UnitsMoved = __UnitsMoved__;
            result.FlightId = __FlightId__;
            return result;
        }
    }
}
