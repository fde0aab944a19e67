/*
 * Encodes the Sufs enum nested in SpeedUpParams as a MessagePack integer and decodes it by
 * casting, so only its numeric value is kept on the wire.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters
{
    public sealed class SufsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs>
    {
        public SufsFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The returned length lets the caller advance offset before writing the next value
            // into the same array.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize plays the same role on read.
            return (global::SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
