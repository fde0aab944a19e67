/*
 * Stores WarpSlotHistoryEventType as a plain MessagePack integer: Serialize writes the value cast
 * to int at offset, and Deserialize reads an integer there and casts it back, so renumbering
 * members changes how stored data is read.
 */
using MessagePack;
using MessagePack.Formatters;
using SA.Shared.Logic.Modules.UserLogic.TWC;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.TWC
{
    public sealed class WarpSlotHistoryEventTypeFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotHistoryEventType>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotHistoryEventType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotHistoryEventType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // The cast does not check membership, so an int such as 99 comes back even if no
            // member has that value.
            return (global::SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotHistoryEventType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
