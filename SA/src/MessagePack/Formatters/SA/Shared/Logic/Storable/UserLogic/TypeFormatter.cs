/*
 * Converts the Type enum nested in Resources to and from a MessagePack integer; the full global::
 * path keeps it apart from System.Type, which the using directive brings into scope.
 */
using System;
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class TypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.Resources.Type>
    {
        public TypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.Resources.Type value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Returns the bytes written, one for values 0 to 127.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.UserLogic.Resources.Type Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize gives the length read; the cast does not check the number against declared
            // members.
            return (global::SA.Shared.Logic.Storable.UserLogic.Resources.Type)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
