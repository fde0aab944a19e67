/*
 * Converts an IdQntActionParams to and from a two-element MessagePack array, with TargetId as a
 * string at index 0 and Quantity as an Int32 at index 1, or to nil when the value is null. The
 * layout matches IdLvlActionParamsFormatter except for the name of the second field. Deserialize
 * reads by position, so the field order must be kept the same in both methods.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams {
    using MessagePack;


    public sealed class IdQntActionParamsFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams> {
        
        public IdQntActionParamsFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Example: TargetId "ab" and Quantity 3, written from offset 0, take 1 header byte, 3
            // string bytes and 1 integer byte, so the method returns 5.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetId, formatterResolver);
            offset += MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Quantity);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            // A nil is a single byte, so readSize is 1 and the caller advances past it.
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            string __TargetId__ = default(string);
            // If index 1 is missing, Quantity stays 0. If the array is empty, TargetId also stays
            // null.
            int __Quantity__ = default(int);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        __TargetId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Quantity__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements past index 1 are skipped whole rather than rejected.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            // The total consumed includes the header, both fields and any skipped elements.
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams result = new
                global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams();
            result.TargetId = __TargetId__;
            result.Quantity = __Quantity__;
            return result;
        }
    }
    
}
