// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Messenger.Models
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts Message to and from a three-element array of DateTime, Text and Sender. Sender is
    /// written and read through the resolver's BasicContact formatter, so its bytes are nested
    /// inside this array.
    /// </summary>
    public sealed class MessageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Messenger.Models.Message>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.Message value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null Message is written as one nil byte and read back as null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 3 has to match the three writes below; a fixarray header holds at most 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.DateTime, formatterResolver);
            // A null Text is stored as nil and comes back as null.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Text, formatterResolver);
            // Sender's whole encoding, however long, counts as element 2. The returned length is
            // added to offset like any other field.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.BasicContact>().Serialize(ref bytes, offset, value.Sender, formatterResolver);
            // Returns everything written from startOffset, including the nested Sender bytes.
            return offset - startOffset;
        }

        public global::SA.Messenger.Models.Message Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, which is all the caller skips.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header may be any array form; its length lands in readSize and is skipped on the
            // next line.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __DateTime__ = default(global::System.DateTime);
            var __Text__ = default(string);
            var __Sender__ = default(global::SA.Messenger.Models.BasicContact);

            // Reads by position: element 2 is always taken as Sender. A two-element array leaves
            // Sender null and keeps DateTime and Text.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __DateTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Text__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // readSize here is the full size of the nested Sender value, so the next
                        // element starts right after it.
                        __Sender__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.BasicContact>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown trailing positions are skipped as complete blocks.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Converts readSize from the last element's size to the whole Message's size.
            readSize = offset - startOffset;

            // Fields are applied to a new instance after all reading succeeds.
            var ____result = new global::SA.Messenger.Models.Message();
            ____result.DateTime = __DateTime__;
            ____result.Text = __Text__;
            ____result.Sender = __Sender__;
            return ____result;
        }
    }
}
