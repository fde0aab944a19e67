/*
 * Converts a Cheat_AddUnitCmd to and from a two-element MessagePack array, with the string Id at
 * index 0 and the int Count at index 1. The string goes through the resolver's formatter, while
 * Count is written and read directly with MessagePackBinary. Deserialize assigns each element by
 * its index, skips any elements beyond the second, and leaves missing fields at their defaults.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Commands.Cheats;


namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats
{
    public sealed class Cheat_AddUnitCmdFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // The header count of 2 must equal the number of values written below. It fits in the
            // one-byte fixed array header, which can hold at most 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // Index 0: Id. The formatter returns the byte count it wrote, and that count moves
            // offset to where Count starts.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Count);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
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
            // If the array has only one element, Count stays 0 and only Id is set.
            int __Count__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The string formatter reports its size through readSize, and the loop
                        // adds that size to offset before reading Count.
                        __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Count__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements past index 1 are skipped as whole blocks.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // readSize turns into the total bytes consumed, counting the array header.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd
            {
                Id = __Id__,
                Count = __Count__
            };
        }
    }
}
