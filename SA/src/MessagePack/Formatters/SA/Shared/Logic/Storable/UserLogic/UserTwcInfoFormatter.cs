/*
 * Converts UserTwcInfo objects to and from a three-element MessagePack array of lists: UnitsInfo,
 * Slots and HistoryEvents, in that order. Each list is handed to the List formatter the resolver
 * supplies, which encodes its items with element formatters from the same resolver. These can be
 * WarpSlotInfoFormatter and WarpSlotHistoryEventInfoFormatter when the resolver maps the slot and
 * history types to them. Deserialize reads the elements back by index into the same three
 * properties.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class UserTwcInfoFormatter : IMessagePackFormatter<UserTwcInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, UserTwcInfo value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // The header count 3 must equal the number of lists written next, or a reader would
            // misjudge where this object ends.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<List<UnitInfo>>().Serialize(ref bytes, offset, value.UnitsInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<List<WarpSlotInfo>>().Serialize(ref bytes, offset, value.Slots, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<List<WarpSlotHistoryEventInfo>>().Serialize(ref bytes, offset, value.HistoryEvents, formatterResolver);
            return offset - startOffset;
        }

        public UserTwcInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            List<UnitInfo> f_UnitsInfo = null;
            List<WarpSlotInfo> f_Slots = null;
            List<WarpSlotHistoryEventInfo> f_HistoryEvents = null;

            // A list missing from shorter data stays null rather than becoming an empty list. Any
            // element at index 3 or above is skipped with ReadNextBlock.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        f_UnitsInfo = formatterResolver.GetFormatterWithVerify<List<UnitInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        f_Slots = formatterResolver.GetFormatterWithVerify<List<WarpSlotInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        f_HistoryEvents = formatterResolver.GetFormatterWithVerify<List<WarpSlotHistoryEventInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // readSize becomes the full span from the array header to the end of the last element:
            // a one-byte header plus the three list encodings.
            readSize = offset - startOffset;
            return new UserTwcInfo
            {
                UnitsInfo = f_UnitsInfo,
                Slots = f_Slots,
                HistoryEvents = f_HistoryEvents
            };
        }
    }
}
