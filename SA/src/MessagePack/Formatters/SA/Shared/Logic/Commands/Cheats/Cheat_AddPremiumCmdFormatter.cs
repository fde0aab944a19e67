/*
 * Converts a Cheat_AddPremiumCmd to and from a one-element MessagePack array that holds its int
 * Value at index 0. Deserialize reads by array index, so a longer array still decodes because its
 * extra elements are skipped, and an empty array gives a command with Value 0.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats;


namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats
{
    public sealed class Cheat_AddPremiumCmdFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            // The return value is measured from here, so the caller can advance its own offset by
            // it. For Value 5 that is 1 header byte plus 1 positive fixint byte, 2 bytes in all.
            int startOffset = offset;
            // The fixed array header is a single byte and can hold a count of at most 15. The
            // count written here must match the number of elements written after it.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Value);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil is encoded as a single byte, so a null command consumes exactly one byte.
                readSize = 1;
                return null;
            }
            
            int startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            int __Value__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Value__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Any element past index 0 is skipped as a whole block, which keeps offset
                        // aligned with whatever follows the array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // readSize was overwritten by each element read above. It now becomes the total bytes
            // consumed since startOffset, header included.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd
            {
                Value = __Value__
            };
        }
    }
}
