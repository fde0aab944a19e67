/*
 * Converts a CorporationLeagueChangedReport to and from a six-element MessagePack array:
 * TimeCreatedUTC, Id, IsUnread, PreviousLeagueId, NewLeagueId and LeagueEntityId, in that index
 * order. Serialize writes them in sequence. Deserialize reads them by position into locals and
 * assigns them to a new report at the end. A nil byte represents a null report both ways.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Leagues
{
    using System;
    using MessagePack;

    /// <summary>
    /// Formatter for CorporationLeagueChangedReport; it holds no fields.
    /// </summary>
    public sealed class CorporationLeagueChangedReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport>
    {
        
        public CorporationLeagueChangedReportFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport value, MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The count of 6 fits in the one-byte fixarray header, which this helper writes
            // without a range check. For example, with small ids of 1, 2, 3 and 4, the header and
            // the four int fields take 1 + 1 + 1 + 1 + 1 = 5 bytes, plus one byte for IsUnread and
            // whatever the DateTime formatter writes.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            // Indexes 3 to 5 are three ints in a row. Only their order separates PreviousLeagueId,
            // NewLeagueId and LeagueEntityId, so swapping lines would swap their meanings on read.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.PreviousLeagueId);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.NewLeagueId);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.LeagueEntityId);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The element count read here limits the loop, whatever count the writer used.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            var __PreviousLeagueId__ = default(int);
            var __NewLeagueId__ = default(int);
            var __LeagueEntityId__ = default(int);
            // Values are taken by position, and any index missing from the data keeps its default.
            // For example, a four-element array leaves NewLeagueId and LeagueEntityId at 0.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __TimeCreatedUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Id__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __IsUnread__ = MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 3:
                        __PreviousLeagueId__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __NewLeagueId__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __LeagueEntityId__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    // Indexes of 6 or more are skipped as whole elements, so the offset stays
                    // aligned.
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            
            // The report is filled only after every element has been consumed, so readSize already
            // covers the full array.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport();
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            ____result.PreviousLeagueId = __PreviousLeagueId__;
            ____result.NewLeagueId = __NewLeagueId__;
            ____result.LeagueEntityId = __LeagueEntityId__;
            return ____result;
        }
    }
}
