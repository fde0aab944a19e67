/*
 * Converts SortEnum values to and from MessagePack by their integer value, so the wire form
 * depends on the numeric values of its members rather than on their names.
 */
using MessagePack;
using MessagePack.Formatters;
using SA.Messenger.Models;

namespace MessagePack.Formatters.SA.Messenger.Models
{
    public sealed class SortEnumFormatter : IMessagePackFormatter<global::SA.Messenger.Models.SortEnum>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.SortEnum value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Returns the number of bytes written at offset; bytes may be replaced by a larger
            // array when it has too little room.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Messenger.Models.SortEnum Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Messenger.Models.SortEnum)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
