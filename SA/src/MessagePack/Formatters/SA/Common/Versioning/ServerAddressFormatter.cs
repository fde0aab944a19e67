// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Common.Versioning
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Carries Host, Port and Schema as a three-element positional MessagePack array; all three are
    /// strings, Port included, so no numeric range applies on the wire.
    /// </summary>
    public sealed class ServerAddressFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Common.Versioning.ServerAddress>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Common.Versioning.ServerAddress value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null becomes the one-byte nil marker.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count 3 must match the three members written next, in index order.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // Each formatter returns the bytes it wrote, which advances offset to the next
            // member's position.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Host, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Port, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Schema, formatterResolver);
            // The return is the header plus the members.
            return offset - startOffset;
        }

        public global::SA.Common.Versioning.ServerAddress Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil is one byte; the result is null.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Members absent from a shorter array stay null; a one-element array sets only Host.
            var __Host__ = default(string);
            var __Port__ = default(string);
            var __Schema__ = default(string);

            for (int i = 0; i < length; i++)
            {
                // Position serves as the key, matching Serialize's order.
                var key = i;
                switch (key)
                {
                    case 0:
                        __Host__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Port__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Schema__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements beyond index 2 are skipped whole, so a longer array still
                        // reads.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Advancing by readSize moves past the element just read or skipped.
                offset += readSize;
            }

            // readSize becomes the size of the whole value, so the caller continues after it.
            readSize = offset - startOffset;

            // The object is built after the loop from the three locals.
            var ____result = new global::SA.Common.Versioning.ServerAddress();
            ____result.Host = __Host__;
            ____result.Port = __Port__;
            ____result.Schema = __Schema__;
            return ____result;
        }
    }
}
