// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts a BuyPromo message to and from a two-element MessagePack array, with Receipt at
    /// index 0 and PromoId at index 1.
    /// </summary>
    public sealed class ClientToGameProtocol_BuyPromoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.BuyPromo>
    {
        /// <summary>
        /// Writes at offset and returns the bytes written; bytes may be replaced by a larger array
        /// through ref as the strings are written.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.BuyPromo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Both values are strings, so only their order tells them apart on the wire.
            // Deserialize assumes Receipt comes first.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Receipt, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.PromoId, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.BuyPromo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Consumes the single nil byte and returns null.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header gives the element count, and through readSize it also gives its own
            // length.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Both stay null if absent; an array of length 1 sets only Receipt.
            var __Receipt__ = default(string);
            var __PromoId__ = default(string);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Receipt__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __PromoId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 1 are stepped over without being decoded.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Advances by what the case consumed, so the next pass starts on the next element.
                offset += readSize;
            }

            // Covers the header and all elements, counted from startOffset.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.BuyPromo();
            ____result.Receipt = __Receipt__;
            ____result.PromoId = __PromoId__;
            return ____result;
        }
    }
}
