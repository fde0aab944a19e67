/*
 * Stores Regions as a MessagePack integer and reads it back by cast; the formatter keeps no
 * fields, so one instance serves every call.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters
{
    public sealed class RegionsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Parameters.GameParameters.Regions>
    {
        public RegionsFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.GameParameters.Regions value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // For 65536 the value exceeds uint16, so it is written as a uint32 marker plus four
            // bytes and 5 is returned.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Parameters.GameParameters.Regions Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Parameters.GameParameters.Regions)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
