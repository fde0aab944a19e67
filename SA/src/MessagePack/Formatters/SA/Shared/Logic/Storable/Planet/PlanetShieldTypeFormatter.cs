/*
 * Writes PlanetShieldType as its int value and reads it back the same way, so data written before
 * a change to the member numbers and read after it will decode to different shield types.
 */
using MessagePack;
using MessagePack.Formatters;
using SA.Shared.Logic.Storable.Planet;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    public sealed class PlanetShieldTypeFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.PlanetShieldType>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.PlanetShieldType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.Planet.PlanetShieldType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // ReadInt32 accepts any MessagePack integer form that fits in an int.
            return (global::SA.Shared.Logic.Storable.Planet.PlanetShieldType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
