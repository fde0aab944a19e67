/*
 * Converts a Cheat_AddUnitsToMaintenanceCmd to and from a two-element MessagePack array, with the
 * string Id at index 0 and the int Count at index 1. This is the same wire shape that the
 * Cheat_AddUnitCmd formatter produces, so the bytes alone do not tell the two commands apart; the
 * target type chosen by the caller decides which one is built. Deserialize reads by index and
 * tolerates both shorter and longer arrays.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Commands.Cheats;


namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats
{
    public sealed class Cheat_AddUnitsToMaintenanceCmdFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // The count of 2 must match the two writes that follow, and it stays within the 15
            // that a one-byte fixed array header can encode.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // Index 1: Count, written directly and read back with ReadInt32 in case 1.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Count);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            int startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            string __Id__ = default(string);
            // Count stays 0 and Id stays null when the array is too short to contain them.
            int __Count__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // readSize receives the full encoded length of the string, so offset then
                        // points at Count.
                        __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Count__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Any index above 1 is skipped whole, so offset stays aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Total bytes consumed for this command, from the array header to the last element.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd
            {
                Id = __Id__,
                Count = __Count__
            };
        }
    }
}
