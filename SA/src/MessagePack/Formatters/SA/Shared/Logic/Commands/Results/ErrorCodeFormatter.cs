/*
 * Round-trips ErrorCode through a MessagePack integer; the int written by Serialize is the int
 * that Deserialize casts back.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Results
{
    public sealed class ErrorCodeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.Results.ErrorCode>
    {
        public ErrorCodeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Results.ErrorCode value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Commands.Results.ErrorCode Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize is set to the length of the integer read so the caller can step past it;
            // the cast does not check that the number names a declared member.
            return (global::SA.Shared.Logic.Commands.Results.ErrorCode)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
