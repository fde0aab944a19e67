/*
 * Writes NpcType into a MessagePack buffer as an int and reads it back by casting, so NpcType
 * numbers, not names, form the stored format.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public sealed class NpcTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType>
    {
        public NpcTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Reading starts at offset; the enum result is whatever integer sits there, and
            // readSize records its encoded length.
            return (global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
