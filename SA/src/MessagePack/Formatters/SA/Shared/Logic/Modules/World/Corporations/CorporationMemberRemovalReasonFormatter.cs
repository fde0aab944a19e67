/*
 * Converts CorporationMemberRemovalReason to and from a MessagePack integer, storing only the
 * underlying number, so both ends must share the same enum numbering for the values to keep their
 * meaning.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations
{
    public sealed class CorporationMemberRemovalReasonFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason>
    {
        public CorporationMemberRemovalReasonFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize tells the caller how many bytes to skip; the cast keeps any int, declared
            // member or not, without throwing.
            return (global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
