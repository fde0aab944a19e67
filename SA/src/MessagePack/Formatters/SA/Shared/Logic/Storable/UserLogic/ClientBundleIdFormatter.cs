/*
 * Maps ClientBundleId to a MessagePack integer and back with a cast; the number is all that is
 * stored, so the enum's numbering is the data format.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class ClientBundleIdFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.ClientBundleId>
    {
        public ClientBundleIdFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.ClientBundleId value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.UserLogic.ClientBundleId Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Unknown numbers are not rejected: they come back as a ClientBundleId with that
            // value, and readSize reports the bytes read.
            return (global::SA.Shared.Logic.Storable.UserLogic.ClientBundleId)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
