/*
 * Writes ClientEnv as a MessagePack integer and reads it back by casting, keeping no state between
 * calls.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class ClientEnvFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.ClientEnv>
    {
        public ClientEnvFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.ClientEnv value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The result is the encoded length at offset, from one byte for small values up to
            // five for the largest ints.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.UserLogic.ClientEnv Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize gives the same length.
            return (global::SA.Shared.Logic.Storable.UserLogic.ClientEnv)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
