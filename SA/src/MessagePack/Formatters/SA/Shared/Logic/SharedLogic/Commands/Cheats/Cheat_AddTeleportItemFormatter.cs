/*
 * Converts a Cheat_AddTeleportItem to and from a one-element MessagePack array that holds Count as
 * an Int32, or to nil when the command is null. Serialize returns the bytes it wrote. Deserialize
 * reports the bytes it consumed through readSize, including any elements it skipped.
 */
using MessagePack;
using System;
using SA.Shared.Logic.SharedLogic.Commands.Cheats;

namespace MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.Cheats {
    using System;
    using MessagePack;


    public sealed class Cheat_AddTeleportItemFormatter : IMessagePackFormatter<global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem> {
        
        public Cheat_AddTeleportItemFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header is one byte, and Count follows it. Example: Count 1 takes one more byte,
            // so the method returns 2.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Count);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem Deserialize(byte[]
            bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // If the incoming array is empty, Count stays 0.
            int __Count__ = default(int);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        // ReadInt32 reports the width it read, and the offset advances by that
                        // width after the switch.
                        __Count__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Indexes from 1 upward are skipped, so a longer array still decodes with
                        // the correct readSize.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem result =
                new global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem();
            result.Count = __Count__;
            return result;
        }
    }
    
}
