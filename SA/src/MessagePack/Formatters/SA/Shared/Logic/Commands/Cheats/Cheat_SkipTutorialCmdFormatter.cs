/*
 * Converts a Cheat_SkipTutorialCmd, which carries no fields here, to and from an empty MessagePack
 * array, or to nil when the command is null. Deserialize accepts an array of any length, steps
 * over its elements and returns a new command. The bytes it consumes are reported through
 * readSize.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats;

namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats {
    using MessagePack;


    public sealed class Cheat_SkipTutorialCmdFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd> {
        
        public Cheat_SkipTutorialCmdFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The zero-count header is the entire payload: one byte, so a non-null command always
            // returns 1.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 0);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Every index goes to the default branch, so elements from a writer with more fields
            // are skipped. The offset still advances by each element's full size, which keeps the
            // final readSize exact.
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    default:
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd result = new
                global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd();
            return result;
        }
    }
    
}
