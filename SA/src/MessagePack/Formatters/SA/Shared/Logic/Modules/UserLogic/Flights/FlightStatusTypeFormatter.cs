/*
 * Converts FlightStatusType to and from MessagePack by way of its integer value; the formatter
 * holds no fields, so instances are interchangeable.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class FlightStatusTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>
    {
        public FlightStatusTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The ref array may be replaced by a larger one when offset plus the encoded size
            // exceeds its length, so callers must read bytes again after the call.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
