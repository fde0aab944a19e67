/*
 * Converts two event report types to and from MessagePack arrays indexed by position. Both share
 * positions 0 to 6: TimeCreatedUTC, Id, IsUnread, EventId, League, Points and UniqueId.
 * DailyEventFinishedReport adds RankingPosition at 7, while MilestoneReachedReport puts
 * MilestoneIndex at 7, GainedPoints at 8 and PointsSource at 9. Serialize writes nil for null, or
 * a header and then every member in position order, and returns the bytes written. Deserialize
 * reads the header count, sets locals by position, skips unknown positions and creates the object
 * only after the loop.
 */
using System;
using SA.Shared.Logic.Storable.Reports;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports
{
    /// <summary>
    /// A DailyEventFinishedReport payload read with the MilestoneReachedReport formatter would put
    /// RankingPosition into MilestoneIndex, since both are Int32 at position 7, and would leave
    /// GainedPoints and PointsSource at their defaults.
    /// </summary>
    public sealed class DailyEventFinishedReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Count 8 covers TimeCreatedUTC through RankingPosition; it must change together with
            // the writes and with the cases in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);

            // TimeCreatedUTC and UniqueId are encoded by the resolver's DateTime and Guid
            // formatters, so their byte form follows the resolver in use.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.EventId);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.League);
            // Points is written with WriteInt64 and read with ReadInt64, so values beyond the
            // Int32 range round-trip; both sides have to stay 64-bit for that to hold.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.Points);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.UniqueId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.RankingPosition);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil byte at offset means a null report, consumed as one byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // length decides how many of the eight positions are read; a payload of three elements
            // sets only TimeCreatedUTC, Id and IsUnread.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            // RankingPosition is declared fourth but read at position 7; the case labels, not the
            // declaration order, set the mapping.
            var __RankingPosition__ = default(int);
            var __EventId__ = default(int);
            var __League__ = default(int);
            var __Points__ = default(long);
            var __UniqueId__ = default(global::System.Guid);
            
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __TimeCreatedUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __IsUnread__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    // Case 7 appears before cases 3 to 6, but matching is by value, so position 7
                    // still reaches RankingPosition whatever the order of the cases.
                    case 7:
                        __RankingPosition__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __EventId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __League__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __Points__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 6:
                        __UniqueId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements from position 8 on are skipped with ReadNextBlock.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize ends as the span of the whole array, counted from its header.
            readSize = offset - startOffset;

            // The report is built after every element is read, from locals that kept their
            // defaults wherever the payload was short.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport();
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            ____result.RankingPosition = __RankingPosition__;
            ____result.EventId = __EventId__;
            ____result.League = __League__;
            ____result.Points = __Points__;
            ____result.UniqueId = __UniqueId__;
            return ____result;
        }
    }


    /// <summary>
    /// Reading a ten-element MilestoneReachedReport with the DailyEventFinishedReport formatter
    /// would take MilestoneIndex as RankingPosition and drop GainedPoints and PointsSource through
    /// its default branch.
    /// </summary>
    public sealed class MilestoneReachedReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null report becomes one nil byte.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Count 10 must match the ten member writes that follow.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 10);

            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.EventId);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.League);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.Points);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.UniqueId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.MilestoneIndex);
            // GainedPoints, like Points, is 64-bit on both the writing and the reading side.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.GainedPoints);
            // PointsSource, the only string here, goes through the resolver's string formatter.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.PointsSource, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            // Positions 7 to 9 are declared before the shared positions 3 to 6; only the case
            // labels decide where each element goes.
            var __MilestoneIndex__ = default(int);
            var __GainedPoints__ = default(long);
            var __PointsSource__ = default(string);
            var __EventId__ = default(int);
            var __League__ = default(int);
            var __Points__ = default(long);
            var __UniqueId__ = default(global::System.Guid);
            
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __TimeCreatedUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __IsUnread__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    // Cases 7 to 9 come before cases 3 to 6 in the switch, which changes nothing,
                    // since each element's position picks its case by value.
                    case 7:
                        __MilestoneIndex__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 8:
                        __GainedPoints__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 9:
                        __PointsSource__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __EventId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __League__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __Points__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 6:
                        __UniqueId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions from 10 on are skipped whole.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;

            // The report is created only after the loop, so members past the end of a short
            // payload stay at their defaults; for example, PointsSource is null for a
            // seven-element array.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport();
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            ____result.MilestoneIndex = __MilestoneIndex__;
            ____result.GainedPoints = __GainedPoints__;
            ____result.PointsSource = __PointsSource__;
            ____result.EventId = __EventId__;
            ____result.League = __League__;
            ____result.Points = __Points__;
            ____result.UniqueId = __UniqueId__;
            return ____result;
        }
    }

}
