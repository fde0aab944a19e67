/*
 * Maps WarpSlotState to a MessagePack integer and back through its int value, with readSize
 * reporting how many bytes the read consumed so the caller can advance its offset.
 */
using MessagePack;
using MessagePack.Formatters;
using SA.Shared.Logic.Modules.UserLogic.TWC;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.TWC
{
    public sealed class WarpSlotStateFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotState>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotState value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Small non-negative values such as 3 are written in a single byte, and larger ones
            // take more.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotState Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotState)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
