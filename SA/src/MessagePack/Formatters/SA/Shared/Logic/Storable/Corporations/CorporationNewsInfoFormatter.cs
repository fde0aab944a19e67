/*
 * Converts corporation news to a three-element MessagePack array and back: the current entry, a
 * list of earlier entries and the next id to assign. Both the current entry and every list element
 * are handled by the news entry formatter above, which the resolver supplies. The list itself goes
 * through the resolver's formatter for a generic List. A null news object is written as nil and
 * read back as null; otherwise Deserialize reads by index and builds the object at the end.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using MessagePack;
    using global::SA.Shared.Logic.Storable.Corporations;
    public sealed class CorporationNewsInfoFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.CorporationNewsInfo>
    {

        public CorporationNewsInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.CorporationNewsInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null news object is written as the nil marker alone.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // Three elements follow the header, and the reader relies on this stored count.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // Actual may be null; the entry formatter then writes nil in its place, and the array
            // still has three elements.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo>().Serialize(ref bytes, offset, value.Actual, formatterResolver);
            // History is encoded as a nested array whose elements are news entries, each a
            // four-element array or nil.
            offset += formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<CorporationNewsEntryInfo>>().Serialize(ref bytes, offset, value.History, formatterResolver);
            // NextId is written as a 32-bit integer at position 2.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.NextId);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Corporations.CorporationNewsInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker gives null and one consumed byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The stored count drives the loop, so a shorter array leaves History null or NextId
            // zero.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // The defaults cover any position that is missing from the data.
            global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo __Actual__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo);
            System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo> __History__ = default(System.Collections.Generic.List<CorporationNewsEntryInfo>);
            int __NextId__ = default(int);

            for (int i = 0; i < length; i++)
            {
                // Index 0 is the current entry, 1 the history list and 2 the next id.
                switch (i)
                {
                    case 0:
                        __Actual__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // The list formatter reports the size of the whole nested array through
                        // readSize, entries included.
                        __History__ = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<CorporationNewsEntryInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __NextId__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Unknown trailing elements are skipped whole so that the offset stays
                        // aligned.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Reports the total bytes read, header and nested arrays included.
            readSize = offset - startOffset;

            // The news object is filled only after every element is decoded.
            var ____result = new global::SA.Shared.Logic.Storable.Corporations.CorporationNewsInfo();
            ____result.Actual = __Actual__;
            ____result.History = __History__;
            ____result.NextId = __NextId__;
            return ____result;
        }
    }

}
