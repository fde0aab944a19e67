/*
 * Serializes ApplicableEntityType to MessagePack as a number and back; only the numeric value is
 * kept, so data survives renaming a member but not renumbering it.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic
{
    public sealed class ApplicableEntityTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.ApplicableEntityType>
    {
        public ApplicableEntityTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.ApplicableEntityType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Writes at offset and returns the bytes consumed, which the caller adds to offset
            // before the next field.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.ApplicableEntityType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Modules.UserLogic.ApplicableEntityType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
