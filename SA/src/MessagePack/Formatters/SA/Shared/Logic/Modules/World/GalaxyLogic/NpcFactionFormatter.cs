/*
 * Serializes NpcFaction as its integer value into MessagePack and deserializes it by casting the
 * integer back; the empty constructor and lack of fields mean there is no per-instance state.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public sealed class NpcFactionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>
    {
        public NpcFactionFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Returns 1 for values 0 to 127, since those fit a positive fixint byte.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize gives the matching count when reading.
            return (global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
