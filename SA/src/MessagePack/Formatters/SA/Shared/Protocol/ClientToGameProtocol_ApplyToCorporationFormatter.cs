/*
 * Converts an ApplyToCorporation message to and from a MessagePack array whose only slot, index 0,
 * holds CorporationId as an integer. Serialize writes into the caller's buffer starting at offset
 * and returns the byte count written. Deserialize reads from offset, reports the bytes consumed
 * through readSize, and builds the object only after the whole array is read.
 */
#pragma warning disable 219, 1591

namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using MessagePack;

    
    public sealed class ClientToGameProtocol_ApplyToCorporationFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporation>
    {

        public ClientToGameProtocol_ApplyToCorporationFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporation value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null message is written as a single nil byte, which Deserialize turns back into
            // null with readSize 1.
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);

            var startOffset = offset;
            // The array length of 1 tells readers how many slots follow; the slot's position, not
            // a name, identifies the field.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.CorporationId);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporation Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __CorporationId__ = default(int);
            
            // Each case sets readSize, and the loop's increment adds it to offset, so every slot
            // must set it. Slots past index 0 are skipped whole; an empty array leaves
            // CorporationId at 0.
            for (int i = 0; i < length; i++, offset += readSize)
            {
                var key = i;
                
                switch (key)
                {
                    case 0:
                        __CorporationId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }

            // readSize becomes the total consumed, e.g. the bytes 0x91 0x05 (one-slot array
            // holding 5) give 2.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporation();
            ____result.CorporationId = __CorporationId__;

            return ____result;
        }
    }

}

#pragma warning restore 219, 1591
