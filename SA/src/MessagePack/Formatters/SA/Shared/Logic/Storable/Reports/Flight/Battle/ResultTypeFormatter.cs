/*
 * Encodes the ResultType enum nested in BattleReport as a MessagePack integer and decodes it by
 * cast, so only the number, not the name, is stored.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle
{
    public sealed class ResultTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.ResultType>
    {
        public ResultTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.ResultType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.ResultType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize is the encoded length (one byte for 0 to 127), which lets the caller skip
            // to what follows; no check ties the number to a declared member.
            return (global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.ResultType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
