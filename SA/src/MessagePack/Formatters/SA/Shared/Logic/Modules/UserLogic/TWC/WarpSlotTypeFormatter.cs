/*
 * Formats WarpSlotType as a MessagePack integer: Serialize casts and writes it, and Deserialize
 * reads and casts it back, each reporting its byte count.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.TWC
{
    public sealed class WarpSlotTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotType>
    {
        public WarpSlotTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The array is passed by ref because writing past its end can replace it with a larger
            // copy; the result is the count written.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
