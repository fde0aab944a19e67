/*
 * Converts a WarningReport to and from a five-element MessagePack array. TimeCreatedUTC, Id and
 * IsUnread sit at indexes 0 to 2, followed by InitiatorParticipant at 3 and Flight at 4. Serialize
 * writes them in index order. Deserialize walks the array by position, keeps each value in a local
 * and then assigns all of them to a new report. A null report is written as one nil byte, and a
 * nil byte is read back as null.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Warning
{
    using System;
    using MessagePack;

    /// <summary>
    /// Formatter for WarningReport; it holds no fields and keeps no state between calls.
    /// </summary>
    public sealed class WarningReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport>
    {
        
        public WarningReportFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport value, MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The one-byte fixarray header covers counts up to 15, so the count of 5 fits. The
            // count must stay equal to the number of elements written after it.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            // Indexes 3 and 4 are nested values written by resolver formatters,
            // UserParticipantInfo first and then FlightReportInfo. Their order here must match
            // case 3 and case 4 in Deserialize.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo>().Serialize(ref bytes, offset, value.InitiatorParticipant, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Serialize(ref bytes, offset, value.Flight, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The element count comes from the data, not from the count of 5 written by Serialize,
            // so shorter or longer arrays are still handled.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __InitiatorParticipant__ = default(global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo);
            var __Flight__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo);
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            // Each pass reads the element at index i. For example, a four-element array fills
            // everything except Flight, which keeps its default.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 3:
                        __InitiatorParticipant__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Flight__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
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
                    // Unknown indexes, from 5 upward, are skipped whole with ReadNextBlock, so the
                    // offset still lands on the next element.
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // readSize becomes the total number of bytes consumed, header included.
            readSize = offset - startOffset;
            
            // The parameterless constructor and the settable properties are what allow the report
            // to be built only after all the locals have been read.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport();
            ____result.InitiatorParticipant = __InitiatorParticipant__;
            ____result.Flight = __Flight__;
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            return ____result;
        }
    }
}
