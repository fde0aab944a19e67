// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Packs ClientUserReady into a two-element array, with LastReportNumber at index 0 and
    /// Reconnect at index 1.
    /// </summary>
    public sealed class ClientToGameProtocol_ClientUserReadyFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.ClientUserReady>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.ClientUserReady value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count 2 must equal the number of values written below. A mismatch would
            // misalign every value a reader decodes after this message.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // LastReportNumber is written first because Deserialize maps index 0 to it. Swapping
            // these two lines would swap the meaning of the slots.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.LastReportNumber, formatterResolver);
            // Reconnect goes to index 1 through the resolver's bool formatter.
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.Reconnect, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.ClientUserReady Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header can give any count. Only indexes 0 and 1 are mapped, and the rest are
            // skipped.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Both locals start at their defaults, 0 and false, so a shorter array still yields an
            // object. For example, an array of length 1 gives Reconnect false.
            var __LastReportNumber__ = default(int);
            var __Reconnect__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __LastReportNumber__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Reconnect__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Moves past whichever element was just read or skipped, which keeps offset on an
                // element boundary.
                offset += readSize;
            }

            // The total consumed includes the header byte as well as both fields.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.ClientUserReady();
            ____result.LastReportNumber = __LastReportNumber__;
            ____result.Reconnect = __Reconnect__;
            return ____result;
        }
    }
}
