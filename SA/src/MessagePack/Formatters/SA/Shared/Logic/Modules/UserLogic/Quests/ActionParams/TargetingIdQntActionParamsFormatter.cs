/*
 * Converts a TargetingIdQntActionParams to and from a three-element MessagePack array, or to nil
 * when the value is null. TargetId (a string) sits at index 0, Targeting (a QuestTargeting) at
 * index 1, and Quantity (an Int32) at index 2. The string and the enum use formatters fetched from
 * the resolver, while the integer is written directly. Deserialize fills each field by position,
 * so all three indexes must match in both methods.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams {
    using MessagePack;


    public sealed class TargetingIdQntActionParamsFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams> {
        
        public TargetingIdQntActionParamsFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 3 must equal the number of fields written below it. A mismatch
            // would make readers take the next object's bytes as elements, or miss one.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting>().Serialize(ref bytes, offset, value.Targeting, formatterResolver);
            offset += MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Quantity);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            string __TargetId__ = default(string);
            // Starting values for absent indexes: TargetId null, Targeting QuestTargeting.None and
            // Quantity 0. Example: a two-element array gives a Quantity of 0.
            global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting __Targeting__ = global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting.None;
            int __Quantity__ = default(int);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        __TargetId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // The resolver's enum formatter reports its own readSize, so the offset
                        // advances past exactly this element.
                        __Targeting__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // Quantity is read at whatever integer width was written, and readSize
                        // reports that width.
                        __Quantity__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Indexes from 3 upward are skipped, so arrays from a writer with more
                        // fields still decode.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            // readSize covers everything from the array header to the last element read or
            // skipped.
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams result = new
                global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams();
            result.TargetId = __TargetId__;
            result.Targeting = __Targeting__;
            result.Quantity = __Quantity__;
            return result;
        }
    }
    
}
