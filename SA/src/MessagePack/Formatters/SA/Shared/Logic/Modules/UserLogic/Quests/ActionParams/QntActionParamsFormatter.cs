/*
 * Converts a QntActionParams to and from a one-element MessagePack array that holds Quantity as an
 * Int32, or to nil when the value is null. Serialize returns the bytes it wrote. Deserialize
 * reports the bytes it consumed through readSize, including any elements it skipped.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams {
    using MessagePack;


    public sealed class QntActionParamsFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams> {
        
        public QntActionParamsFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The layout is one header byte followed by the integer. Example: Quantity 7 is
            // written in 2 bytes, so the method returns 2.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Quantity);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // An empty incoming array leaves Quantity at 0.
            int __Quantity__ = default(int);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        // ReadInt32 reports the width it read through readSize, and the offset
                        // advances by that amount after the switch.
                        __Quantity__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Indexes from 1 upward are skipped, so the method still finds the end of
                        // a longer array.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams result = new
                global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams();
            result.Quantity = __Quantity__;
            return result;
        }
    }
    
}
