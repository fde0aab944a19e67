/*
 * Maps AuthenticationType to and from a MessagePack integer. Serialize writes the enum's
 * underlying number, and Deserialize reads a number back and casts it, so member names never
 * appear on the wire.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Common.Versioning
{
    public sealed class AuthenticationTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Common.Versioning.AuthenticationType>
    {
        public AuthenticationTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Common.Versioning.AuthenticationType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Returns the number of bytes written; a value of 3 fits one positive fixint byte, so
            // the result is 1.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Common.Versioning.AuthenticationType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Common.Versioning.AuthenticationType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
