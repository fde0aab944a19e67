/*
 * Encodes SystemActionType as a MessagePack integer through its int value and decodes it by
 * casting the read int back, so both sides must agree on the enum's numbering.
 */
using MessagePack;
using MessagePack.Formatters;
using SA.Shared.Logic.Transferable;

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable
{
    public sealed class SystemActionTypeFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Transferable.SystemActionType>
    {
        /// <summary>
        /// The resolver goes unused because the value is written as a bare integer with no nested
        /// formatters.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.SystemActionType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Transferable.SystemActionType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Transferable.SystemActionType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
