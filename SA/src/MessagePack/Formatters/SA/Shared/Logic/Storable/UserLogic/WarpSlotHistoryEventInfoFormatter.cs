/*
 * Converts WarpSlotHistoryEventInfo objects to and from a four-element MessagePack array holding,
 * in order, Type, ConflictingFlightId, Contents and Time. Type, Contents and Time use formatters
 * from the resolver, while ConflictingFlightId is written and read as a plain integer. Deserialize
 * fills locals by index and builds the object only after the whole array has been read, so its
 * readSize also covers the nested Contents value.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class WarpSlotHistoryEventInfoFormatter : IMessagePackFormatter<WarpSlotHistoryEventInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, WarpSlotHistoryEventInfo value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // The enum is encoded by the resolver's formatter for WarpSlotHistoryEventType. The
            // reader uses the same formatter at index 0, so both sides agree on how it is
            // represented.
            offset += formatterResolver.GetFormatterWithVerify<WarpSlotHistoryEventType>().Serialize(ref bytes, offset, value.Type, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ConflictingFlightId);
            offset += formatterResolver.GetFormatterWithVerify<WarpSlotContentsInfo>().Serialize(ref bytes, offset, value.Contents, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref bytes, offset, value.Time, formatterResolver);
            return offset - startOffset;
        }

        public WarpSlotHistoryEventInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // These starting values apply to any element missing from shorter data: Type falls
            // back to None, the flight id to 0, Contents to the default value of its type and Time
            // to default(DateTime).
            WarpSlotHistoryEventType f_Type = WarpSlotHistoryEventType.None;
            int f_ConflictingFlightId = 0;
            WarpSlotContentsInfo f_Contents = default;
            DateTime f_Time = default;

            // Indexes above 3 are skipped whole with ReadNextBlock, so offset still ends up after
            // the array.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        f_Type = formatterResolver.GetFormatterWithVerify<WarpSlotHistoryEventType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        f_ConflictingFlightId = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        f_Contents = formatterResolver.GetFormatterWithVerify<WarpSlotContentsInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        f_Time = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The total covers the header, the four fields and any skipped extras, so a list
            // formatter reading history events back to back starts the next event at the right
            // byte.
            readSize = offset - startOffset;
            return new WarpSlotHistoryEventInfo
            {
                Type = f_Type,
                ConflictingFlightId = f_ConflictingFlightId,
                Contents = f_Contents,
                Time = f_Time
            };
        }
    }
}
