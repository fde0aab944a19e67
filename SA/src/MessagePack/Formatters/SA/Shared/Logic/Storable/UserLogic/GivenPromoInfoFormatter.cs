/*
 * Converts GivenPromoInfo objects to and from a MessagePack array of two positional elements: Id
 * first, then Date. Serialize writes a one-byte array header and then each field through the
 * resolver's string and DateTime formatters. Deserialize reads the elements back by index in the
 * same order, so each field's position is the contract between writer and reader.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class GivenPromoInfoFormatter : IMessagePackFormatter<GivenPromoInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, GivenPromoInfo value, IFormatterResolver formatterResolver)
        {
            // A null object is written as the single MessagePack nil byte, and Deserialize turns
            // that byte back into null with readSize 1.
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // The count 2 must equal the number of values written below. A fixed array header
            // takes one byte for counts up to 15, so the result is 1 plus the bytes of Id plus the
            // bytes of Date.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref bytes, offset, value.Date, formatterResolver);
            return offset - startOffset;
        }

        public GivenPromoInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            string f_Id = null;
            DateTime f_Date = default;

            // Elements are matched by position. Data with only one element leaves Date at
            // default(DateTime), and any element after the second is skipped with ReadNextBlock so
            // its bytes are still counted.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        f_Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        f_Date = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // readSize covers the header and every element, which lets a caller such as an array
            // formatter move on to the next item.
            readSize = offset - startOffset;
            return new GivenPromoInfo
            {
                Id = f_Id,
                Date = f_Date
            };
        }
    }
}
