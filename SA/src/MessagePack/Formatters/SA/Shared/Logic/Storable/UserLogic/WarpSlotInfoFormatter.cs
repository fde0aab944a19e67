/*
 * Converts WarpSlotInfo objects to and from a three-element MessagePack array of Type, State and
 * Contents, in that order, all three through formatters from the resolver. Contents is looked up
 * from the resolver here just as in WarpSlotHistoryEventInfoFormatter, so with the same resolver a
 * slot and a history event encode their contents alike. Serialize returns the bytes it added and
 * Deserialize reports the bytes it consumed, which lets a list formatter place slots and read them
 * back one after another.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class WarpSlotInfoFormatter : IMessagePackFormatter<WarpSlotInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, WarpSlotInfo value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // The count 3 matches the writes below. Type must stay at index 0, State at 1 and
            // Contents at 2 to match the switch in Deserialize.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<WarpSlotType>().Serialize(ref bytes, offset, value.Type, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<WarpSlotState>().Serialize(ref bytes, offset, value.State, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<WarpSlotContentsInfo>().Serialize(ref bytes, offset, value.Contents, formatterResolver);
            return offset - startOffset;
        }

        public WarpSlotInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Missing elements leave Type and State at None and Contents at its type's default
            // value.
            WarpSlotType f_Type = WarpSlotType.None;
            WarpSlotState f_State = WarpSlotState.None;
            WarpSlotContentsInfo f_Contents = default;

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        f_Type = formatterResolver.GetFormatterWithVerify<WarpSlotType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        f_State = formatterResolver.GetFormatterWithVerify<WarpSlotState>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        f_Contents = formatterResolver.GetFormatterWithVerify<WarpSlotContentsInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Adding readSize after each branch, including the default skip, keeps offset at
                // the start of the next element.
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new WarpSlotInfo
            {
                Type = f_Type,
                State = f_State,
                Contents = f_Contents
            };
        }
    }
}
