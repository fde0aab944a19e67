/*
 * Converts a Cheat_SetEntityCmd to and from a two-element MessagePack array, or to a single nil
 * when the command is null. Serialize writes the array header, then Id at index 0 and Level at
 * index 1, and returns the number of bytes it wrote. Deserialize reads the elements back by
 * position, so both methods must keep the same field order. If only one side is reordered, Id and
 * Level would be read into each other's slots or fail to read.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats;

namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats {
    using MessagePack;


    public sealed class Cheat_SetEntityCmdFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd> {
        
        public Cheat_SetEntityCmdFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The fixed array header holds counts up to 15 in one byte. Example: Id "ab" and Level
            // 5, written from offset 10, take 1 header byte, 3 string bytes and 1 integer byte, so
            // offset ends at 15 and the method returns 5.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            string __Id__ = default(string);
            int __Level__ = default(int);
            
            // The loop is driven by the count read from the stream, not by 2. A shorter array
            // leaves Id null or Level 0, and extra elements fall to the default branch.
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset,
                            formatterResolver, out readSize);
                        break;
                    case 1:
                        __Level__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            // readSize now covers the header and every element, so the caller can step past the
            // whole command.
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd result =
                new global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd();
            result.Id = __Id__;
            result.Level = __Level__;
            return result;
        }
    }
    
}
