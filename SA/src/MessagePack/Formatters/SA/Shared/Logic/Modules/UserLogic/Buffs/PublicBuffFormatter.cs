/*
 * Converts a PublicBuff to and from a two-element MessagePack array, with BoostPackId at index 0
 * and DisableTimeUTC at index 1, or to nil when the buff is null. Both fields are written and read
 * through formatters fetched from the resolver. Deserialize matches fields by position, so the
 * order here must stay the same in both methods.
 */
using MessagePack;
using System;
using SA.Shared.Logic.Modules.UserLogic.Buffs;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Buffs {
    using System;
    using MessagePack;


    public sealed class PublicBuffFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff> {
        
        public PublicBuffFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff value,
            MessagePack.IFormatterResolver formatterResolver) {
            if (value == null) {
                return MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.BoostPackId, formatterResolver);
            // The DateTime is encoded by whatever formatter the resolver supplies. The writer and
            // the reader must use resolvers that agree on that encoding, or the time will not
            // round-trip.
            offset += formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref bytes, offset, value.DisableTimeUTC, formatterResolver);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            string __BoostPackId__ = default(string);
            // If index 1 is missing, DisableTimeUTC stays default(DateTime), which is
            // DateTime.MinValue.
            System.DateTime __DisableTimeUTC__ = default(System.DateTime);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        __BoostPackId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // The resolver's DateTime formatter sets readSize to the bytes it
                        // consumed, and the offset advances by that amount after the switch.
                        __DisableTimeUTC__ = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 1 are skipped whole, so their bytes still count
                        // toward the final readSize.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            // readSize is measured from the array header, so it includes every element, skipped
            // ones too.
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff result = new global::SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff();
            result.BoostPackId = __BoostPackId__;
            result.DisableTimeUTC = __DisableTimeUTC__;
            return result;
        }
    }
    
}
