/*
 * Converts a TargetingQntActionParams to and from a two-element MessagePack array, with Targeting
 * (a QuestTargeting) at index 0 and Quantity (an Int32) at index 1, or to nil when the value is
 * null. The enum goes through the resolver's formatter, while the integer is written directly.
 * Deserialize reads by position, so the field order must be kept the same in both methods. Unlike
 * TargetingIdQntActionParamsFormatter, it has no TargetId, so Targeting sits at index 0 here
 * instead of 1.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams {
    using MessagePack;


    public sealed class TargetingQntActionParamsFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams> {
        
        public TargetingQntActionParamsFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Serialize returns the total bytes written: the header plus each field's size, as
            // each call returns it.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting>().Serialize(ref bytes, offset, value.Targeting, formatterResolver);
            offset += MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Quantity);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Targeting starts at QuestTargeting.None and Quantity at 0. Either keeps that value
            // when its index is absent from the stream.
            global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting __Targeting__ = global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting.None;
            int __Quantity__ = default(int);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        // The enum formatter sets readSize to the bytes it consumed, and the
                        // offset moves past it after the switch.
                        __Targeting__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Quantity__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements past index 1 are skipped whole, so their bytes are still
                        // counted in readSize.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            // readSize covers the full array, so the caller's next read starts right after this
            // value.
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams result = new
                global::SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams();
            result.Targeting = __Targeting__;
            result.Quantity = __Quantity__;
            return result;
        }
    }
    
}
