/*
 * Converts a WarningCanceledReport to and from a four-element MessagePack array with a fixed index
 * layout: TimeCreatedUTC, Id, IsUnread and CanceledFlight. Serialize writes them in that order.
 * Deserialize reads them by position into locals and then sets them on a new report. A nil byte
 * stands for a null report in both directions.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Warning
{
    using System;
    using MessagePack;

    /// <summary>
    /// Formatter for WarningCanceledReport; it holds no fields.
    /// </summary>
    public sealed class WarningCanceledReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport>
    {
        
        public WarningCanceledReportFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport value, MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // WriteFixedArrayHeaderUnsafe writes the one-byte fixarray header without checking the
            // count, which is valid only up to 15. Adding fields past that limit would require
            // WriteArrayHeader instead.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            // Index 3. The cancelled flight is a FlightReportInfo, which the resolver's formatter
            // writes as a nested value at this position.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Serialize(ref bytes, offset, value.CanceledFlight, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // Any array header form is accepted here, even though Serialize only ever writes the
            // fixarray form.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __CanceledFlight__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo);
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            // Elements are read by position. A three-element array leaves CanceledFlight at its
            // default, and an empty array yields a report holding only default values.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 3:
                        __CanceledFlight__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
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
                    // Elements past index 3 are skipped whole, so an array with extra trailing
                    // elements can still be read.
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            
            // The report is created after the loop, so a read that fails partway through never
            // produces a partly filled object.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport();
            ____result.CanceledFlight = __CanceledFlight__;
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            return ____result;
        }
    }
}
