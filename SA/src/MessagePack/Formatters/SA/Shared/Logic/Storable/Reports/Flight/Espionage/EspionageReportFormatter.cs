/*
 * Converts an EspionageReport to and from a MessagePack array of 19 elements, with each property
 * at a fixed index. Serialize writes every element in index order, from TimeCreatedUTC at 0 to
 * Success at 18. Deserialize reads the array back by position, filling locals and then building
 * the report from them. The two methods share no state, and they match only through the index
 * layout, so Serialize's write order and Deserialize's case labels must change together. Nested
 * values, such as the participants, Resources, the EntityInfo lists and the DateTime, are handed
 * to formatters that the resolver supplies.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Espionage
{
    using System;
    using MessagePack;

    /// <summary>
    /// Formatter for EspionageReport; it has no fields, so its result depends only on the value,
    /// the buffer and the resolver passed to each call.
    /// </summary>
    public sealed class EspionageReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport>
    {
        
        /// <summary>
        /// The constructor does nothing and the class holds no state, so an instance needs no setup
        /// before use.
        /// </summary>
        public EspionageReportFormatter()
        {
        }

        /// <summary>
        /// Writes the report at offset and returns the number of bytes written. The buffer is
        /// passed by ref because the MessagePackBinary write helpers can replace it with a larger
        /// array when it runs out of room.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport value, MessagePack.IFormatterResolver formatterResolver)
        {
            // A null report becomes a single nil byte and returns 1, which Deserialize turns back
            // into null.
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            // startOffset lets the method return the total size at the end, since offset is
            // advanced after every element.
            var startOffset = offset;
            // WriteArrayHeader is used because 19 is above the 15-element limit of the one-byte
            // fixarray form. It picks the array16 form here: one marker byte plus a two-byte
            // count, so it adds 3 bytes.
            offset += MessagePackBinary.WriteArrayHeader(ref bytes, offset, 19);
            // Index 0. The DateTime goes through the resolver's formatter, so its encoded size
            // depends on which formatter that resolver returns.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            // WriteInt32 picks the shortest encoding for the value. For example, an Id of 7 takes
            // 1 byte and an Id of 300 takes 3 bytes, so the sizes of the elements differ between
            // reports.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.FlightId);
            // Indexes 4 and 5 are declared with different types, UserParticipantInfo for the
            // initiator and ParticipantInfo for the opponent, so each is written by its own
            // resolver formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo>().Serialize(ref bytes, offset, value.InitiatorParticipant, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Participants.ParticipantInfo>().Serialize(ref bytes, offset, value.OpponentParticipant, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Serialize(ref bytes, offset, value.Resources, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ShipUnitsCount);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.DefenseUnitsCount);
            // Indexes 9 to 14 are six lists of the same element type, written one after another.
            // Only their position tells them apart, so swapping two of these lines would silently
            // swap the lists when the data is read back.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Serialize(ref bytes, offset, value.Ships, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Serialize(ref bytes, offset, value.DefenceUnits, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Serialize(ref bytes, offset, value.Buildings, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Serialize(ref bytes, offset, value.Technologies, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Serialize(ref bytes, offset, value.Boosts, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Serialize(ref bytes, offset, value.BackupFleets, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ShipsInBunkerCount);
            // Indexes 16 and 17 are Int64 values. WriteInt64 also uses the shortest form, so a
            // small power value takes as little space as an int.
            offset += MessagePackBinary.WriteInt64(ref bytes, offset, value.ShipPower);
            offset += MessagePackBinary.WriteInt64(ref bytes, offset, value.DefensePower);
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.Success);
            // The difference between the advanced offset and the start is the total size of the
            // report, header included.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one report starting at offset and reports how many bytes it consumed through
        /// readSize, so a caller can continue right after it.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil byte means a null report. Exactly one byte is consumed and no object is
            // created.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // ReadArrayHeader accepts any array header form and returns the element count, which
            // decides how many loop passes follow. readSize is first set to the header's own size.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Every field starts at its type's default, so a field whose index is missing from the
            // data keeps that default in the result.
            var __InitiatorParticipant__ = default(global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo);
            var __OpponentParticipant__ = default(global::SA.Shared.Logic.Storable.Reports.Participants.ParticipantInfo);
            var __ShipPower__ = default(long);
            var __DefensePower__ = default(long);
            var __FlightId__ = default(int);
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            var __Resources__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);
            var __ShipUnitsCount__ = default(int);
            var __DefenseUnitsCount__ = default(int);
            var __Ships__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __DefenceUnits__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __Buildings__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __Technologies__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __Boosts__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __BackupFleets__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __ShipsInBunkerCount__ = default(int);
            var __Success__ = default(bool);
            
            // Fields are matched by position, not by name. If the data holds 17 elements, indexes
            // 0 to 16 are read through ShipPower, while DefensePower and Success stay at their
            // defaults.
            for (int i = 0; i < length; i++)
            {
                // The order of the case labels has no effect; only the number on each label ties
                // it to a field.
                switch (i)
                {
                    case 4:
                        __InitiatorParticipant__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __OpponentParticipant__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Participants.ParticipantInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 16:
                        __ShipPower__ = MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 17:
                        __DefensePower__ = MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 3:
                        __FlightId__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 0:
                        __TimeCreatedUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Id__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __IsUnread__ = MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 6:
                        __Resources__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __ShipUnitsCount__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 8:
                        __DefenseUnitsCount__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 9:
                        __Ships__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __DefenceUnits__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 11:
                        __Buildings__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 12:
                        __Technologies__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 13:
                        __Boosts__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 14:
                        __BackupFleets__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 15:
                        __ShipsInBunkerCount__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 18:
                        __Success__ = MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    // Indexes above 18 are skipped whole with ReadNextBlock. For example, a
                    // 20-element array has its last element skipped and the first 19 are read
                    // normally.
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                // Every case sets readSize to the size of the element it read, so this single
                // advance moves past that element, whether it was read or skipped.
                offset += readSize;
            }
            
            // readSize is overwritten with the total span, from the header to the end of the last
            // element.
            readSize = offset - startOffset;
            
            // The report is built only after the whole array has been read, using the
            // parameterless constructor and the property setters, so the type must offer both.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport();
            ____result.InitiatorParticipant = __InitiatorParticipant__;
            ____result.OpponentParticipant = __OpponentParticipant__;
            ____result.ShipPower = __ShipPower__;
            ____result.DefensePower = __DefensePower__;
            ____result.FlightId = __FlightId__;
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            ____result.Resources = __Resources__;
            ____result.ShipUnitsCount = __ShipUnitsCount__;
            ____result.DefenseUnitsCount = __DefenseUnitsCount__;
            ____result.Ships = __Ships__;
            ____result.DefenceUnits = __DefenceUnits__;
            ____result.Buildings = __Buildings__;
            ____result.Technologies = __Technologies__;
            ____result.Boosts = __Boosts__;
            ____result.BackupFleets = __BackupFleets__;
            ____result.ShipsInBunkerCount = __ShipsInBunkerCount__;
            ____result.Success = __Success__;
            return ____result;
        }
    }
}
