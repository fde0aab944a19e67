/*
 * Carries FlightActionResult through MessagePack as an int: Serialize casts the enum to int and
 * writes it, and Deserialize reads an int and casts it back to the enum.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class FlightActionResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult>
    {
        public FlightActionResultFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Because the enum cast does not validate, a number with no matching member still
            // comes back as a FlightActionResult holding that number.
            return (global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
