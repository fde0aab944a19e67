/*
 * Converts an IdLvlActionParams to and from a two-element MessagePack array, with TargetId as a
 * string at index 0 and Level as an Int32 at index 1, or to nil when the value is null. Serialize
 * returns the bytes it wrote. Deserialize reads by position and reports the bytes it consumed
 * through readSize. Both methods must list the fields in the same order.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams {
    using MessagePack;


    public sealed class IdLvlActionParamsFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams> {
        
        public IdLvlActionParamsFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Example: TargetId "x" and Level 2 take 1 header byte, 2 bytes for the short string
            // and 1 byte for the small integer, so the method returns 4.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetId, formatterResolver);
            offset += MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // These starting values remain for absent indexes: an array of length 1 gives a Level
            // of 0.
            string __TargetId__ = default(string);
            int __Level__ = default(int);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        __TargetId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // ReadInt32 sets readSize to the width it actually read, so the offset
                        // advances past exactly that element.
                        __Level__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Indexes from 2 upward are stepped over, so their bytes still count
                        // toward the final readSize.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams result = new
                global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams();
            result.TargetId = __TargetId__;
            result.Level = __Level__;
            return result;
        }
    }
    
}
