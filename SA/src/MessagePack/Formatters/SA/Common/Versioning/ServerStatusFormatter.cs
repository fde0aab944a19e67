// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Common.Versioning
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes a ServerStatus as a four-element MessagePack array in which the position, not the
    /// property name, identifies each field. The order of the Serialize calls below must therefore
    /// match the case numbers in Deserialize.
    /// </summary>
    public sealed class ServerStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Common.Versioning.ServerStatus>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Common.Versioning.ServerStatus value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null instance is written as a single nil byte and the method returns 1.
            // Deserialize recognises that byte and returns null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The fix-array header is one byte that carries the count itself, which only works for
            // counts from 0 to 15. Four elements fit.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // Each write adds its byte count to offset. The ref argument lets a formatter enlarge
            // the buffer, so each later write sees the grown array.
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.IsCurrentlyPaused, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TechnicalMessage, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Common.Versioning.ServerAddress>().Serialize(ref bytes, offset, value.GameServerAddress, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Common.Versioning.ServerAddress>().Serialize(ref bytes, offset, value.MessengerFrontendAddress, formatterResolver);
            // Returns the number of bytes written, header included, not the new offset.
            return offset - startOffset;
        }

        public global::SA.Common.Versioning.ServerStatus Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length is the element count the sender wrote, which can differ from four.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // A field whose position is missing from a shorter array keeps its default here. For
            // example, a three-element array leaves MessengerFrontendAddress null.
            var __IsCurrentlyPaused__ = default(bool);
            var __TechnicalMessage__ = default(string);
            var __GameServerAddress__ = default(global::SA.Common.Versioning.ServerAddress);
            var __MessengerFrontendAddress__ = default(global::SA.Common.Versioning.ServerAddress);

            for (int i = 0; i < length; i++)
            {
                // The loop index doubles as the key, so position 0 is IsCurrentlyPaused and
                // position 3 is MessengerFrontendAddress.
                var key = i;
                switch (key)
                {
                    case 0:
                        __IsCurrentlyPaused__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __TechnicalMessage__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __GameServerAddress__ = formatterResolver.GetFormatterWithVerify<global::SA.Common.Versioning.ServerAddress>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __MessengerFrontendAddress__ = formatterResolver.GetFormatterWithVerify<global::SA.Common.Versioning.ServerAddress>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any element at position 4 or beyond is skipped whole with ReadNextBlock,
                        // so the cursor still lands on the start of the next element.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // readSize was just set by whichever case ran, so offset moves past exactly one
                // element.
                offset += readSize;
            }

            // readSize served as the per-element size inside the loop and only now becomes the
            // total consumed since startOffset, which the caller uses to advance its own cursor.
            readSize = offset - startOffset;

            // The object is created only after every element has been read, so a read that throws
            // never leaves a half-filled instance.
            var ____result = new global::SA.Common.Versioning.ServerStatus();
            ____result.IsCurrentlyPaused = __IsCurrentlyPaused__;
            ____result.TechnicalMessage = __TechnicalMessage__;
            ____result.GameServerAddress = __GameServerAddress__;
            ____result.MessengerFrontendAddress = __MessengerFrontendAddress__;
            return ____result;
        }
    }
}
