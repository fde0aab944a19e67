/*
 * Converts a PushSettings to and from a two-element MessagePack array, or to nil when the settings
 * are null. MinEnemyPower, a long at index 0, is written directly with the 64-bit writer.
 * AllowedPushes, a PushTypes at index 1, goes through the resolver's formatter for that type.
 * Deserialize fills each field by position and keeps a starting value for any index the stream
 * does not contain.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic {
    using MessagePack;


    public sealed class PushSettingsFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.PushSettings> {
        
        public PushSettingsFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.PushSettings value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // WriteInt64 accepts the full long range, and ReadInt64 below reads the value back at
            // the same width.
            offset += MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.MinEnemyPower);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.PushTypes>().Serialize(ref bytes, offset, value.AllowedPushes, formatterResolver);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Modules.UserLogic.PushSettings Deserialize(byte[] bytes, int offset,
            MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            long __MinEnemyPower__ = default(long);
            // A stream with fewer than two elements leaves AllowedPushes at PushTypes.None, and an
            // empty one also leaves MinEnemyPower at 0.
            global::SA.Shared.Logic.Modules.UserLogic.PushTypes __AllowedPushes__ = global::SA.Shared.Logic.Modules.UserLogic.PushTypes.None;
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        __MinEnemyPower__ = MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 1:
                        // The enum formatter reports its own readSize, so the offset advances
                        // correctly whatever width the enum is written with.
                        __AllowedPushes__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.PushTypes>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Extra elements are skipped, so a longer array from a writer with more
                        // fields still decodes.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Modules.UserLogic.PushSettings result = new
                global::SA.Shared.Logic.Modules.UserLogic.PushSettings();
            result.MinEnemyPower = __MinEnemyPower__;
            result.AllowedPushes = __AllowedPushes__;
            return result;
        }
    }
    
}
