/*
 * Carries the OpponentType enum nested in BattleReport through MessagePack as an integer, writing
 * its number on Serialize and casting the read number back on Deserialize.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle
{
    public sealed class OpponentTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.OpponentType>
    {
        public OpponentTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.OpponentType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // bytes is passed by ref because writing at an offset near its end can replace it with
            // a larger array, which the caller then holds.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.OpponentType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.OpponentType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
