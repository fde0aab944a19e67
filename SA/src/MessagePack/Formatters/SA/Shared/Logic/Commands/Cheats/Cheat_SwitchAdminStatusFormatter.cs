/*
 * Converts a Cheat_SwitchAdminStatus to and from a one-element MessagePack array that holds
 * MakeAdmin as a boolean, or to nil when the command is null. Both methods use index 0 for the
 * flag, and any later elements are ignored on read.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats;

namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats {
    using MessagePack;


    public sealed class Cheat_SwitchAdminStatusFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus> {
        
        public Cheat_SwitchAdminStatusFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // A MessagePack boolean is one byte, so a non-null command takes two bytes: the header
            // plus the flag.
            offset += MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.MakeAdmin);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // If the incoming array is empty, the loop never runs and MakeAdmin stays false.
            bool __MakeAdmin__ = default(bool);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        // ReadBoolean reports the bytes it consumed through readSize, and the
                        // offset advances by that amount after the switch.
                        __MakeAdmin__ = MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements past index 0 are skipped whole, so a longer array still decodes
                        // with the correct total readSize.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus result =
                new global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus();
            result.MakeAdmin = __MakeAdmin__;
            return result;
        }
    }
    
}
