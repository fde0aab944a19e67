/*
 * Stores ClientPlatform as its numeric value in MessagePack and restores it by casting, so
 * renumbering an enum member changes how data already written is read.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Common.Versioning
{
    public sealed class ClientPlatformFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Common.Versioning.ClientPlatform>
    {
        public ClientPlatformFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Common.Versioning.ClientPlatform value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // bytes is passed by ref because the writer can swap in a larger array when offset
            // runs past its end.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Common.Versioning.ClientPlatform Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Common.Versioning.ClientPlatform)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
