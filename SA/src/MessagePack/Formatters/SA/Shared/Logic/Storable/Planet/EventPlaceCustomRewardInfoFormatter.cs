// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts an EventPlaceCustomRewardInfo to and from a MessagePack array whose fields are
    /// identified only by position: 0 Id, 1 Items, 2 Description, 3 ReceiveDate, 4 Place, 5
    /// EventId. No field names are written, so the position order in Serialize and in Deserialize's
    /// switch must stay in step.
    /// </summary>
    public sealed class EventPlaceCustomRewardInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo>
    {
        /// <summary>
        /// Writes from offset onward and returns the number of bytes written. The buffer is passed
        /// by ref so each writer can swap in a larger array when space runs out, which means the
        /// caller must keep using the returned array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null object becomes a single nil byte, which Deserialize's IsNil check turns
                // back into null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Writes a one-byte fixarray header, which can hold this because the count is below
            // 16. The count 6 must equal the number of fields written below, or a reader would
            // misplace every following value.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // Each array element goes through ItemInfoFormatter, so every item is stored as a
            // [type key, body] pair.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Serialize(ref bytes, offset, value.Items, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Description, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.ReceiveDate, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<ushort>().Serialize(ref bytes, offset, value.Place, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.EventId, formatterResolver);
            // Returns the bytes used by header and fields together; for example, starting at
            // offset 10 and ending at 47 gives 37.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker takes exactly one byte, so one byte is reported as consumed.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count is taken from the data rather than assumed to be 6, so shorter or
            // longer arrays still decode.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Id__ = default(int);
            var __Items__ = default(global::SA.Shared.Logic.Storable.Planet.ItemInfo[]);
            var __Description__ = default(string);
            var __ReceiveDate__ = default(global::System.DateTime);
            var __Place__ = default(ushort);
            var __EventId__ = default(int);

            for (int i = 0; i < length; i++)
            {
                // The array position is the field key; position 4, for example, fills Place.
                var key = i;
                switch (key)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Items__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __ReceiveDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Place__ = formatterResolver.GetFormatterWithVerify<ushort>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __EventId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions above 5 are skipped as whole values so that offset lands on
                        // the next element and the loop stays aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch sets readSize to the size of the value it read, so this one line
                // moves past whatever was read or skipped.
                offset += readSize;
            }

            // readSize now covers the header and every element, so the caller can step past the
            // whole object.
            readSize = offset - startOffset;

            // The object is built only after all reads, and fields missing from a short array keep
            // their defaults; a 4-element array, for example, leaves Place and EventId at 0.
            var ____result = new global::SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo();
            ____result.Id = __Id__;
            ____result.Items = __Items__;
            ____result.Description = __Description__;
            ____result.ReceiveDate = __ReceiveDate__;
            ____result.Place = __Place__;
            ____result.EventId = __EventId__;
            return ____result;
        }
    }
}
