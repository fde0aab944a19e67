// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Serializes the Report base type as a two-element MessagePack array of the form [key, body].
    /// The integer key records which of fifteen concrete report classes follows, and the body is
    /// written by that class's own formatter from the resolver. Deserialize reads the key back and
    /// dispatches to the same class's formatter. The key numbers are part of the stored data, so a
    /// class may not be given a different key without making earlier bytes read back as the wrong
    /// type.
    /// </summary>
    public sealed class ReportFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Report>
    {
        /// <summary>
        /// Maps the exact runtime type of a value to a pair. The pair's Key is the integer written
        /// into the data, and its Value is the switch case in Serialize that handles that type.
        /// Here both numbers are the same for every entry, for example BattleReport maps to (7, 7).
        /// </summary>
        readonly Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Maps a key read from data to the Deserialize switch case that handles it. Its entries
        /// must mirror the pairs in typeToKeyAndJumpMap, so that a type written with key k is read
        /// back by the case for that same type.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        /// <summary>
        /// Both lookup tables are built once per formatter instance and only read afterwards. The
        /// capacity of 15 equals the number of entries, so the dictionaries do not need to grow
        /// while they are filled.
        /// </summary>
        public ReportFormatter()
        {
            // Keys are RuntimeTypeHandle values compared with the library's handle comparer.
            // Lookup is by exact type, so a subclass of a listed report class finds no entry.
            this.typeToKeyAndJumpMap = new Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>>(15, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport).TypeHandle, new KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport).TypeHandle, new KeyValuePair<int, int>(2, 2) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport).TypeHandle, new KeyValuePair<int, int>(3, 3) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport).TypeHandle, new KeyValuePair<int, int>(4, 4) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport).TypeHandle, new KeyValuePair<int, int>(5, 5) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport).TypeHandle, new KeyValuePair<int, int>(6, 6) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport).TypeHandle, new KeyValuePair<int, int>(7, 7) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport).TypeHandle, new KeyValuePair<int, int>(8, 8) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport).TypeHandle, new KeyValuePair<int, int>(9, 9) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport).TypeHandle, new KeyValuePair<int, int>(10, 10) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport).TypeHandle, new KeyValuePair<int, int>(11, 11) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport).TypeHandle, new KeyValuePair<int, int>(12, 12) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport).TypeHandle, new KeyValuePair<int, int>(13, 13) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport).TypeHandle, new KeyValuePair<int, int>(14, 14) },
            };
            // An identity mapping from 0 to 14. Any key outside this range is not found, and
            // Deserialize treats it as an unknown member of the union.
            this.keyToJumpMap = new Dictionary<int, int>(15)
            {
                { 0, 0 },
                { 1, 1 },
                { 2, 2 },
                { 3, 3 },
                { 4, 4 },
                { 5, 5 },
                { 6, 6 },
                { 7, 7 },
                { 8, 8 },
                { 9, 9 },
                { 10, 10 },
                { 11, 11 },
                { 12, 12 },
                { 13, 13 },
                { 14, 14 },
            };
        }

        /// <summary>
        /// Returns the number of bytes written starting at offset. The method may replace bytes
        /// with a larger array, which is why it takes the array by ref.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Report value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            KeyValuePair<int, int> keyValuePair;
            // The value is written as a union only when it is non-null and its exact runtime type
            // is in the map. Otherwise the method falls through and writes nil, so a null value
            // and an unlisted type produce the same single nil byte.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                // startOffset is remembered so the total size can be returned after the nested
                // formatter has advanced offset by an amount not known in advance.
                var startOffset = offset;
                // Two array elements, the key and then the body, fit a one-byte fixarray header.
                // That single byte is what Deserialize's check for exactly 2 elements expects to
                // find.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                // The key is written before the body so that the reader knows which formatter to
                // use before it reaches the body's bytes.
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                // Each case casts value to its concrete class, which is sound because the jump
                // number came from that class's own type handle. The case then adds the byte count
                // returned by the nested formatter to offset.
                switch (keyValuePair.Value)
                {
                    case 0:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport)value, formatterResolver);
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport)value, formatterResolver);
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport)value, formatterResolver);
                        break;
                    case 3:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport)value, formatterResolver);
                        break;
                    case 4:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport)value, formatterResolver);
                        break;
                    case 5:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport)value, formatterResolver);
                        break;
                    case 6:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport)value, formatterResolver);
                        break;
                    case 7:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport)value, formatterResolver);
                        break;
                    case 8:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport)value, formatterResolver);
                        break;
                    case 9:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport)value, formatterResolver);
                        break;
                    case 10:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport)value, formatterResolver);
                        break;
                    case 11:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport)value, formatterResolver);
                        break;
                    case 12:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport)value, formatterResolver);
                        break;
                    case 13:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport)value, formatterResolver);
                        break;
                    case 14:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport)value, formatterResolver);
                        break;
                    // Every jump value stored in the map has a matching case from 0 to 14, so this
                    // branch is not reached by any type in the map.
                    default:
                        break;
                }

                // Worked example: a one-byte array header, plus a one-byte key such as 7 for
                // BattleReport, plus a body of n bytes gives a return value of 2 + n.
                return offset - startOffset;
            }

            // This path covers both a null value and a type with no key. Either way it writes a
            // single nil byte and returns the count that WriteNil reports.
            return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
        }

        /// <summary>
        /// Reads one Report starting at offset. It reports the bytes consumed through readSize,
        /// which callers use to advance past this value.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Report Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker is one byte long, so readSize is 1 and null comes back without reading
            // an array. This matches the nil that Serialize writes for null values.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            // startOffset lets the final readSize cover the header, the key and the body together.
            var startOffset = offset;
            // Data that is not a two-element array cannot be a [key, body] union, so it is
            // rejected with an exception instead of being read in the wrong shape.
            if (global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize) != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Storable.Reports.Report");
            }
            // readSize at this point holds the length of the array header, which was set as an out
            // argument by ReadArrayHeader.
            offset += readSize;

            // The key is read as an Int32. Its byte length is added to offset so that the next
            // read starts at the body.
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            offset += readSize;

            // TryGetValue writes its result into key, replacing the key read from the data with
            // its jump number. When the key is missing, the out argument is set to default, so the
            // next line sets key to -1 explicitly to reach the default case.
            if (!this.keyToJumpMap.TryGetValue(key, out key))
            {
                key = -1;
            }

            // result stays null unless a known case assigns it, so an unknown key yields a null
            // Report instead of an exception.
            global::SA.Shared.Logic.Storable.Reports.Report result = null;
            switch (key)
            {
                case 0:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 1:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 2:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 3:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 4:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 5:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 6:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 7:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 8:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 9:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 10:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 11:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 12:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 13:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 14:
                    result = (global::SA.Shared.Logic.Storable.Reports.Report)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // An unknown key, for example 15 written from a type with no entry here, is
                // skipped rather than rejected. The bytes of its body are still consumed, so
                // whatever follows in the stream stays aligned.
                default:
                    // ReadNextBlock returns the length of the whole next MessagePack value, nested
                    // arrays and maps included, without building an object.
                    offset += global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    break;
            }

            // readSize is overwritten here with the full span of the union. Before this line it
            // held only the length of the last nested read.
            readSize = offset - startOffset;
            return result;
        }
    }
}
