/*
 * Converts CorporationRank to and from a MessagePack integer; the stored value is only the
 * member's number, so the enum's numbering is the format.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    public sealed class CorporationRankFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.CorporationRank>
    {
        public CorporationRankFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.CorporationRank value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Returns 1 for 0 through 127; larger values take two to five bytes depending on size.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.Corporations.CorporationRank Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize matches that length when the value is read back.
            return (global::SA.Shared.Logic.Storable.Corporations.CorporationRank)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
