// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Messenger.Models
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts MessagePostConfirmation to and from a one-element array holding only DateTime. Nil
    /// is not supported in either direction.
    /// </summary>
    public sealed class MessagePostConfirmationFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Messenger.Models.MessagePostConfirmation>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.MessagePostConfirmation value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The value is not null-checked, so the output is always the header plus one DateTime.
            var startOffset = offset;
            // The header count of 1 matches the single field written next.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.DateTime, formatterResolver);
            // Returns the header byte plus the DateTime's encoded size.
            return offset - startOffset;
        }

        public global::SA.Messenger.Models.MessagePostConfirmation Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil stops reading with InvalidOperationException instead of returning null.
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            // Any array header is accepted, and its length goes into readSize for the next line.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __DateTime__ = default(global::System.DateTime);

            // An empty array leaves DateTime at default(DateTime) and still returns an instance.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __DateTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any element after position 0 is skipped whole, so longer arrays parse.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize becomes the total consumed, header included.
            readSize = offset - startOffset;

            var ____result = new global::SA.Messenger.Models.MessagePostConfirmation();
            ____result.DateTime = __DateTime__;
            return ____result;
        }
    }
}
