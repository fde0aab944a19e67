/*
 * Round-trips the ItemType enum nested in ItemParams through MessagePack as an integer; Serialize
 * and Deserialize mirror each other through a plain int cast.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters
{
    public sealed class ItemTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Parameters.GameParameters.ItemParams.ItemType>
    {
        public ItemTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.GameParameters.ItemParams.ItemType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Parameters.GameParameters.ItemParams.ItemType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // No check is made that the number read names a declared ItemType, so out-of-range
            // data yields an undeclared enum value rather than an error.
            return (global::SA.Shared.Logic.Parameters.GameParameters.ItemParams.ItemType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
