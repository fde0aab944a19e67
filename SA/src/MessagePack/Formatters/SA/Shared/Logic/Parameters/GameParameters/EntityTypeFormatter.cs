/*
 * Converts the EntityType enum nested in EntityParams to and from a MessagePack integer, with the
 * number alone standing for the member.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters
{
    public sealed class EntityTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType>
    {
        public EntityTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Casting to int first lets WriteInt32 pick the smallest encoding, so the result
            // varies from one to five bytes with the value.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize reflects that same variable length on read.
            return (global::SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
