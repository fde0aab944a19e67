/*
 * Reads and writes FlightMissionType as a MessagePack integer, so the stored form is the member's
 * number and its meaning depends on the enum keeping that numbering.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class FlightMissionTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>
    {
        public FlightMissionTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Returns how many bytes were written; for example, -1 fits a negative fixint and
            // takes one byte.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize reports the bytes read so the caller can move on.
            return (global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
