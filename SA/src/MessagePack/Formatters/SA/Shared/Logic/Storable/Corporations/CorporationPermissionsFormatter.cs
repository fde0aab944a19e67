/*
 * Writes CorporationPermissions to MessagePack as the integer held by the enum and reads that
 * integer back with a cast, so whatever number the enum carries is kept as is.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    public sealed class CorporationPermissionsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.CorporationPermissions>
    {
        public CorporationPermissionsFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.CorporationPermissions value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Returns the byte count written at offset, which the caller uses to move on.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.Corporations.CorporationPermissions Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // The cast accepts the number read whether or not it equals a declared member.
            return (global::SA.Shared.Logic.Storable.Corporations.CorporationPermissions)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
