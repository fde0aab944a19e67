/*
 * Encodes ResultCode as its underlying integer for MessagePack and decodes it by casting that
 * integer back, with no lookup table between them.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Results
{
    public sealed class ResultCodeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.Results.ResultCode>
    {
        public ResultCodeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Results.ResultCode value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Commands.Results.ResultCode Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Any integer the reader accepts yields a ResultCode, even a number outside the
            // declared members; readSize tells the caller how far to advance.
            return (global::SA.Shared.Logic.Commands.Results.ResultCode)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
