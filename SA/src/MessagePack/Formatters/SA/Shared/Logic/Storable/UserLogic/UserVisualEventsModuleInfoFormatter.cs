/*
 * Converts UserVisualEventsModuleInfo objects to and from a two-element MessagePack array:
 * LastVisualEventNumber as an integer at index 0, then the VisualEvents list at index 1. The
 * integer is written and read with MessagePackBinary directly. The list goes through the
 * resolver's formatter for List<BaseVisualEventInfo>, which decides how each item is encoded.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class UserVisualEventsModuleInfoFormatter : IMessagePackFormatter<UserVisualEventsModuleInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, UserVisualEventsModuleInfo value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null object is written as a single nil byte and read back as null with
                // readSize 1.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // The number goes first. Deserialize reads index 0 with ReadInt32, so changing this
            // order would feed the list's bytes into the integer read.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.LastVisualEventNumber);
            offset += formatterResolver.GetFormatterWithVerify<List<BaseVisualEventInfo>>().Serialize(ref bytes, offset, value.VisualEvents, formatterResolver);
            return offset - startOffset;
        }

        public UserVisualEventsModuleInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            int f_LastVisualEventNumber = 0;
            List<BaseVisualEventInfo> f_VisualEvents = null;

            // If only one element is present, VisualEvents stays null. With zero elements, the
            // number also stays 0. Any elements beyond the second are skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        f_LastVisualEventNumber = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        f_VisualEvents = formatterResolver.GetFormatterWithVerify<List<BaseVisualEventInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The reported size runs from the array header through the last element read or
            // skipped, so an enclosing list formatter can continue right after this object.
            readSize = offset - startOffset;
            return new UserVisualEventsModuleInfo
            {
                LastVisualEventNumber = f_LastVisualEventNumber,
                VisualEvents = f_VisualEvents
            };
        }
    }
}
