/*
 * Serializes MissionImpossibleCode as its underlying MessagePack integer and deserializes it by
 * reading that integer and casting it back.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight
{
    public sealed class MissionImpossibleCodeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCode>
    {
        public MissionImpossibleCodeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCode value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A value of 300 is above 255, so it is written as a uint16 marker plus two bytes and
            // 3 is returned.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCode Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize is then 3 as well.
            return (global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCode)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
