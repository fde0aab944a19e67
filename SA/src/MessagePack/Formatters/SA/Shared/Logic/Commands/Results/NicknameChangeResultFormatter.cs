/*
 * Writes NicknameChangeResult as a plain MessagePack integer and reads it back with a cast; the
 * class has no fields, so one instance can handle every call.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Results
{
    public sealed class NicknameChangeResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.Results.NicknameChangeResult>
    {
        public NicknameChangeResultFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Results.NicknameChangeResult value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The return value is the number of bytes used: one for 0 through 127, and up to five
            // for large ints.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Commands.Results.NicknameChangeResult Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Commands.Results.NicknameChangeResult)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
