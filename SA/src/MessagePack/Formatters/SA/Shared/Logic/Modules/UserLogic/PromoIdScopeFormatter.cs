/*
 * Encodes the PromoIdScope enum nested in PromoParam as a MessagePack integer and decodes it with
 * a cast back to that enum.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic
{
    public sealed class PromoIdScopeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope>
    {
        public PromoIdScopeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The enum is cast to int before writing, so only the number is stored; 7 becomes the
            // single byte 0x07, and the call returns 1.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
