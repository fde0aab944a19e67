/*
 * Encodes BoostTypes as the enum's underlying integer in MessagePack and restores it with a cast,
 * with no table in between.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters
{
    public sealed class BoostTypesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Parameters.GameParameters.BoostTypes>
    {
        public BoostTypesFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Parameters.GameParameters.BoostTypes value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The return is the byte count written at offset; for example, 1000 gives 3, since it
            // needs a uint16 marker plus two bytes.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Parameters.GameParameters.BoostTypes Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize gives the same count on read.
            return (global::SA.Shared.Logic.Parameters.GameParameters.BoostTypes)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
