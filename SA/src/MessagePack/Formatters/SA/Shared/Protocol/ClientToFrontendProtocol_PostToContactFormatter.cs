// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Encodes PostToContact as a two-element array: the message Text at position 0 and the long
    /// ContactId at position 1. Both methods use this fixed position order.
    /// </summary>
    public sealed class ClientToFrontendProtocol_PostToContactFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.PostToContact>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.PostToContact value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null message is written as one nil byte, and that single byte is the returned
                // size.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // A one-byte fixarray header carries the count 2. The writer trusts the count without
            // checking it.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // A null Text is written as nil inside the array, so ContactId keeps its position 1.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Text, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.ContactId, formatterResolver);
            // Returns the total written: the header byte, the encoded string, then the integer in
            // its shortest form.
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToFrontendProtocol.PostToContact Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                // A nil marker is one byte, so readSize is 1 and null is returned.
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults fill in for missing positions. A one-element array gives the sent Text and
            // ContactId 0, and an empty array gives a null Text.
            var __Text__ = default(string);
            var __ContactId__ = default(long);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Text__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ContactId__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions beyond 1 are stepped over whole, so a longer array still
                        // decodes.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Adding the consumed size moves offset to the next element, and every branch,
                // including default, sets readSize before this line.
                offset += readSize;
            }

            // The reported size spans header to last element and is what the caller advances by.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Protocol.ClientToFrontendProtocol.PostToContact();
            ____result.Text = __Text__;
            ____result.ContactId = __ContactId__;
            return ____result;
        }
    }
}
