/*
 * Converts a UserLeagueChangedReport to and from a six-element MessagePack array, with
 * TimeCreatedUTC, Id, IsUnread, PreviousLeagueId, NewLeagueId and LeagueEntityId at indexes 0 to
 * 5. Serialize writes them in that order. Deserialize matches elements to fields by position,
 * skips any extra ones and then sets the collected values on a new report. A null report is one
 * nil byte on the wire.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Leagues
{
    using System;
    using MessagePack;

    /// <summary>
    /// Formatter for UserLeagueChangedReport; it keeps no state.
    /// </summary>
    public sealed class UserLeagueChangedReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport>
    {
        
        public UserLeagueChangedReportFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport value, MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // A fixarray header of one byte holds the count of 6. It would only be valid up to 15
            // elements.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            // The three league ints are written with the shortest encoding. For example, a league
            // id of 200 takes 2 bytes and an id of 5 takes 1 byte.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.PreviousLeagueId);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.NewLeagueId);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.LeagueEntityId);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The count from the header drives the loop, so data holding fewer or more elements
            // than six can still be read.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            var __PreviousLeagueId__ = default(int);
            var __NewLeagueId__ = default(int);
            var __LeagueEntityId__ = default(int);
            // Position decides the field. An empty array gives a report in which every property
            // keeps its default value.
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
                    // Unknown indexes are skipped whole with ReadNextBlock, so later data stays
                    // aligned.
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // The total consumed is the distance from startOffset to the end of the last element.
            readSize = offset - startOffset;
            
            // The properties are assigned only after the loop has finished, so the result reflects
            // everything that was read.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport();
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
