/*
 * Converts flight report data to and from MessagePack arrays indexed by position. FlightReportInfo
 * carries status, mission, Id, two times, two planets, units and two avatar URLs in ten positions.
 * MissionImpossibleReport carries five, starting with TimeCreatedUTC, Id and IsUnread in the same
 * leading positions used by the report formatters in the Reports namespace. Serialize writes nil
 * for null, or a header and then every member in position order, and returns the bytes written.
 * Deserialize reads the header count, fills locals by position, skips unknown positions and builds
 * the object at the end.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight
{
    /// <summary>
    /// Positions are 0 Status, 1 Mission, 2 Id, 3 TimeFlightStarted, 4 TimeFlightEnded, 5
    /// PlanetFrom, 6 PlanetTo, 7 Units, 8 HomeAvatarUrl and 9 TargetAvatarUrl. The two DateTimes
    /// and the two PlanetIds share a type, so swapping their positions on one side only would not
    /// fail but would silently exchange the values.
    /// </summary>
    public sealed class FlightReportInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Count 10 must match the ten writes below. Adding a member means raising it, adding
            // the write at position 10, and adding a matching case 10 in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 10);

            // Status and Mission are encoded by the resolver's formatters for their types rather
            // than by a direct integer write, so their byte form depends on the resolver in use.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>().Serialize(ref bytes, offset, value.Status, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Serialize(ref bytes, offset, value.Mission, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            // DateTime encoding is also left to the resolver, so writer and reader must use
            // resolvers that agree for the times to read back.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeFlightStarted, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeFlightEnded, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetFrom, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetTo, formatterResolver);
            // Units is a List of EntityInfo written as one nested element; its byte size is
            // whatever the resolver's list formatter returns.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.HomeAvatarUrl, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetAvatarUrl, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // A payload from a writer with fewer members gives a smaller length, and the unread
            // members keep the defaults declared below, such as Id 0 and Units null.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __Status__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType);
            var __Mission__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType);
            var __Id__ = default(int);
            var __TimeFlightStarted__ = default(global::System.DateTime);
            var __TimeFlightEnded__ = default(global::System.DateTime);
            // The PlanetId locals start at default(PlanetId), which is what a payload shorter than
            // six elements leaves in PlanetFrom.
            var __PlanetFrom__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __PlanetTo__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Units__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __HomeAvatarUrl__ = default(string);
            var __TargetAvatarUrl__ = default(string);
            
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Status__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Mission__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __TimeFlightStarted__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __TimeFlightEnded__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __PlanetFrom__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __PlanetTo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __Units__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __HomeAvatarUrl__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __TargetAvatarUrl__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past position 9 are skipped with ReadNextBlock so that a longer
                        // array still reads; for an 11-element array, the last element is dropped.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The total bytes consumed, header included, replace the last element's size in
            // readSize.
            readSize = offset - startOffset;

            // Only here is the FlightReportInfo created and filled, after every element has been
            // read.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo();
            ____result.Status = __Status__;
            ____result.Mission = __Mission__;
            ____result.Id = __Id__;
            ____result.TimeFlightStarted = __TimeFlightStarted__;
            ____result.TimeFlightEnded = __TimeFlightEnded__;
            ____result.PlanetFrom = __PlanetFrom__;
            ____result.PlanetTo = __PlanetTo__;
            ____result.Units = __Units__;
            ____result.HomeAvatarUrl = __HomeAvatarUrl__;
            ____result.TargetAvatarUrl = __TargetAvatarUrl__;
            return ____result;
        }
    }

    /// <summary>
    /// Positions are 0 TimeCreatedUTC, 1 Id, 2 IsUnread, 3 FlightId and 4 ErrorCode. The first
    /// three match the layout of DailyEventFinishedReport and MilestoneReachedReport.
    /// </summary>
    public sealed class MissionImpossibleReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);

            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            // IsUnread is written as a MessagePack boolean and read back with ReadBoolean, which
            // takes one byte either way.
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.FlightId);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCode>().Serialize(ref bytes, offset, value.ErrorCode, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // The locals are declared in a different order from the positions; only the case
            // labels below tie each element to a member.
            var __ErrorCode__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCode);
            var __FlightId__ = default(int);
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    // Cases are matched by value, so their order in the switch does not matter:
                    // position 4 still fills ErrorCode even though it is listed first, and the
                    // element at position 0 still goes to TimeCreatedUTC.
                    case 4:
                        __ErrorCode__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCode>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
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
                    default:
                        // Any sixth or later element is skipped.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;

            // The object is built after the loop with its parameterless constructor. Members
            // absent from a short payload keep their defaults; for example, IsUnread stays false
            // when only two elements arrive.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport();
            ____result.ErrorCode = __ErrorCode__;
            ____result.FlightId = __FlightId__;
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            return ____result;
        }
    }

}
