/*
 * Converts a single corporation news entry to a four-element MessagePack array and back: message
 * text, time, author user id and entry id, in that order. The text and time go through resolver
 * formatters, and the two ids are written as 32-bit integers. A null entry is written as nil and
 * read back as null; otherwise Deserialize gathers the values by index and builds the entry
 * afterwards. The news info formatter in this document uses this one for both its current entry
 * and its history list.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using System;
    using MessagePack;

    public sealed class CorporationNewsEntryInfoFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo>
    {

        public CorporationNewsEntryInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null entry becomes the nil marker, which the news info formatter relies on when it
            // has no current entry.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // Four elements follow; Deserialize loops over this stored count.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Message, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.Time, formatterResolver);
            // AuthorUserId at position 2 and Id at position 3 are 32-bit integers, read back with
            // ReadInt32.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.AuthorUserId);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker gives a null entry and one consumed byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // With fewer than four elements, the missing trailing members keep their defaults; for
            // example, a two-element array yields AuthorUserId 0 and Id 0.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // The defaults stand in for any position that the data does not contain.
            string __Message__ = default(string);
            System.DateTime __Time__ = default(global::System.DateTime);
            int __AuthorUserId__ = default(int);
            int __Id__ = default(int);

            for (int i = 0; i < length; i++)
            {
                // Index 0 is the message, 1 the time, 2 the author and 3 the id, matching the
                // write order.
                switch (i)
                {
                    case 0:
                        __Message__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Time__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __AuthorUserId__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __Id__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Extra elements are skipped whole by ReadNextBlock so that the offset
                        // stays aligned.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Covers the header and every element, so the enclosing list or news info formatter
            // can advance past this entry.
            readSize = offset - startOffset;

            // The entry is created only after all elements are read, then filled from the locals.
            var ____result = new global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo();
            ____result.Message = __Message__;
            ____result.Time = __Time__;
            ____result.AuthorUserId = __AuthorUserId__;
            ____result.Id = __Id__;
            return ____result;
        }
    }

}
