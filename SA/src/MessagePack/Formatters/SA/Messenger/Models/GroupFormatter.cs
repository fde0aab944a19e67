// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Messenger.Models
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps Group to and from a three-element array of GroupId, UniqueId and Caption. A null Group
    /// is carried as nil both ways.
    /// </summary>
    public sealed class GroupFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Messenger.Models.Group>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.Group value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null Group becomes a single nil byte, which Deserialize reads back as null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            // Example: GroupId 5, UniqueId "a" and Caption null give 1 header byte, 1 byte for 5,
            // 2 bytes for the one-character string and 1 nil byte, so Serialize returns 5.
            var startOffset = offset;
            // The count 3 must match the three fields written next; a fixarray header can carry at
            // most 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.GroupId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UniqueId, formatterResolver);
            // A null Caption or UniqueId is written as nil and read back as null.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Caption, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Messenger.Models.Group Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil is a single byte, so readSize is 1.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // Any array header size is read here; the header's own length is added to offset next.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __GroupId__ = default(long);
            var __UniqueId__ = default(string);
            var __Caption__ = default(string);

            // Elements map to fields by position. A one-element array yields GroupId only, with
            // UniqueId and Caption left null.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __GroupId__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __UniqueId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Caption__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements after position 2 are skipped whole, so longer arrays still
                        // parse.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Reports the total bytes consumed, header included, so the caller lands after this
            // Group.
            readSize = offset - startOffset;

            // Assigning after the loop needs a parameterless constructor and settable properties.
            var ____result = new global::SA.Messenger.Models.Group();
            ____result.GroupId = __GroupId__;
            ____result.UniqueId = __UniqueId__;
            ____result.Caption = __Caption__;
            return ____result;
        }
    }
}
