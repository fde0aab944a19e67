/*
 * Converts TierGivenDateInfo objects to and from a two-element MessagePack array: Tier as an
 * integer, then Date through the resolver's DateTime formatter. Serialize and Deserialize share
 * one fixed element order, with Tier at index 0 and Date at index 1. Each method returns the
 * number of bytes it wrote or consumed.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class TierGivenDateInfoFormatter : IMessagePackFormatter<TierGivenDateInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, TierGivenDateInfo value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null becomes one nil byte, so the method returns 1 without writing a header.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // Tier is written directly as a MessagePack integer rather than through the resolver,
            // and ReadInt32 in Deserialize must read it back at the same index.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Tier);
            offset += formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref bytes, offset, value.Date, formatterResolver);
            return offset - startOffset;
        }

        public TierGivenDateInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            int f_Tier = 0;
            DateTime f_Date = default;

            // Missing trailing elements keep their starting values (Tier 0, Date default), and
            // extra elements are skipped. Arrays of any length still parse, as long as the first
            // two elements keep their meaning.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        f_Tier = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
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

            readSize = offset - startOffset;
            return new TierGivenDateInfo
            {
                Tier = f_Tier,
                Date = f_Date
            };
        }
    }
}
