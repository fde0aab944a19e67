// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Messenger.Models
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps CorrespondencePack to and from a three-element MessagePack array, with Guid at position
    /// 0, DateTime at 1 and Messages at 2. Serialize and Deserialize must list the fields in the
    /// same order, because positions are the only keys on the wire.
    /// </summary>
    public sealed class CorrespondencePackFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Messenger.Models.CorrespondencePack>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.CorrespondencePack value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null pack is written as the one-byte nil marker. Deserialize turns that marker
            // back into null, so null survives a round trip.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // This writes a single fixarray byte, which can only carry counts up to 15. The count
            // 3 must equal the number of fields written below, or a reader would take the next
            // value in the stream as part of this pack.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.Guid, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.DateTime, formatterResolver);
            // A null Messages array is written as nil and comes back as null, not as an empty
            // array.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Message[]>().Serialize(ref bytes, offset, value.Messages, formatterResolver);
            // Returns the bytes written, header plus all three fields, so the caller can move its
            // own offset past this pack.
            return offset - startOffset;
        }

        public global::SA.Messenger.Models.CorrespondencePack Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil takes exactly one byte, so the caller skips only that byte.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // ReadArrayHeader accepts any array header size, even though Serialize only writes
            // fixarray. Its readSize is the header length, which the next line skips.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Guid__ = default(global::System.Guid);
            var __DateTime__ = default(global::System.DateTime);
            var __Messages__ = default(global::SA.Messenger.Models.Message[]);

            // The loop index is the key, so element 0 is always read as Guid. If the array is
            // shorter than 3, the later locals keep their defaults; a two-element array, for
            // example, leaves Messages null.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Guid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __DateTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Messages__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Message[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions beyond 2 are skipped whole by ReadNextBlock, so an array with
                        // more elements than this type knows still reads without error.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize is reset from the last element's size to the whole span consumed, header
            // included.
            readSize = offset - startOffset;

            // The instance is created only after every element has been read, so the type needs a
            // parameterless constructor and settable properties.
            var ____result = new global::SA.Messenger.Models.CorrespondencePack();
            ____result.Guid = __Guid__;
            ____result.DateTime = __DateTime__;
            ____result.Messages = __Messages__;
            return ____result;
        }
    }
}
