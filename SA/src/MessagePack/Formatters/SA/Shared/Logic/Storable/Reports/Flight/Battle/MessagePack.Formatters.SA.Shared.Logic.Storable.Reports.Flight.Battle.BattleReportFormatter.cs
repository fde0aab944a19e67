#pragma warning disable 618
#pragma warning disable 612

using System;
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls, and all context arrives
    /// through the arguments.
    /// </summary>
    public sealed class BattleReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport>
    {

        /// <summary>
        /// Writes value starting at offset and returns the number of bytes written, which the
        /// caller adds to its own offset. bytes is passed by ref because a write may replace the
        /// array with a larger one.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null report becomes a single nil byte, which Deserialize turns back into null.
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            // The header promises exactly 12 elements, so it must match the number of writes
            // below. The one-byte fixed array form only covers counts up to 15, so growing past
            // that needs a different header call.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 12);
            // Each write returns its own length, and adding it moves offset to where the next
            // element starts. The position of each write here is the index Deserialize reads it
            // back from.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.FlightId);
            // Mission and Result go through resolver formatters rather than raw integer writes, so
            // their bytes depend on the formatter registered for each type.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Serialize(ref bytes, offset, value.Mission, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.ResultType>().Serialize(ref bytes, offset, value.Result, formatterResolver);
            // Attacker and Defender use the same formatter and differ only by position, 6 then 7.
            // Swapping these two lines would swap the sides on read without any error.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent>().Serialize(ref bytes, offset, value.Attacker, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent>().Serialize(ref bytes, offset, value.Defender, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Serialize(ref bytes, offset, value.Debris, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.BattleResources>().Serialize(ref bytes, offset, value.UserResources, formatterResolver);
            // The two flags close the array at indices 10 and 11; each boolean takes one byte.
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.WasBattlePerformed);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsTargetDestroyed);
            // Bytes written, measured from the start: if startOffset was 100 and offset ended at
            // 180, the report took 80 bytes.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one report that begins at offset, and sets readSize to every byte consumed so the
        /// caller can step past it.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so that is all this path consumes.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // length is the count stored in the data, which need not be 12 if the writer used a
            // different field set.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Values are gathered in locals and applied after the loop, so any index absent from
            // the data leaves its field at its type's default.
            var __FlightId__ = default(int);
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            var __Mission__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType);
            var __Result__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.ResultType);
            var __Attacker__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent);
            var __Defender__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent);
            var __Debris__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);
            var __UserResources__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.BattleResources);
            var __WasBattlePerformed__ = default(bool);
            var __IsTargetDestroyed__ = default(bool);
            
            // Trace: a 10-element array fills indices 0 to 9 and leaves WasBattlePerformed and
            // IsTargetDestroyed false. A 14-element array sends indices 12 and 13 to the default
            // branch.
            for (int i = 0; i < length; i++)
            {
                // Values land by case number, not by where the case appears in the switch, so case
                // 3 coming first changes nothing.
                switch (i)
                {
                    case 3:
                        __FlightId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 0:
                        __TimeCreatedUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __IsUnread__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 4:
                        __Mission__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Result__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.ResultType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __Attacker__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __Defender__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __Debris__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __UserResources__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.BattleResources>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __WasBattlePerformed__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 11:
                        __IsTargetDestroyed__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    default:
                        // Unknown trailing elements are skipped whole by measuring their size,
                        // which keeps offset on element boundaries until the end of the array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch sets readSize to the length of the element it just handled, and
                // this is the only step that advances to the next element.
                offset += readSize;
            }
            
            // Total consumed is the header plus every element, counted from where the report
            // began.
            readSize = offset - startOffset;
            // The report is created with its parameterless constructor and filled only after every
            // element has been read. If a read throws, no partly filled report is handed back.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport();
            ____result.FlightId = __FlightId__;
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            ____result.Mission = __Mission__;
            ____result.Result = __Result__;
            ____result.Attacker = __Attacker__;
            ____result.Defender = __Defender__;
            ____result.Debris = __Debris__;
            ____result.UserResources = __UserResources__;
            ____result.WasBattlePerformed = __WasBattlePerformed__;
            ____result.IsTargetDestroyed = __IsTargetDestroyed__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
