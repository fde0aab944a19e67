/*
 * Converts seven record types to and from MessagePack bytes: a flight, two kinds of flight target,
 * two kinds of flight behavior, a daily income entry and installation data. Each formatter writes
 * its object as an array in which position stands for the field, and reads it back by matching
 * each array index to the same field. The write order in Serialize and the case numbers in
 * Deserialize must therefore stay in step. Nested values such as planet ids, enums, dates, lists
 * and the target and behavior types go through formatters fetched from the resolver, which is
 * passed down through every call. A null object is a single nil byte in both directions, and
 * readers accept arrays shorter or longer than their field count.
 */
using MessagePack;
using System;
using System.Collections.Generic;
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Writes a flight as an eight-element array: Id, Home, Mission, Target, BehaviorHistory,
    /// Behavior, AppliedBuffs and ActionResult at positions 0 to 7. Target and Behavior are handed
    /// to whatever formatter the resolver returns for the declared types FlightTargetInfo and
    /// FlightBehaviorInfo. The NPC, player, empty and timeline formatters further down are
    /// therefore not called from here by name.
    /// </summary>
    public sealed class PlainFlightInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo>
    {
        /// <summary>
        /// Returns the number of bytes written, not the new offset, so the caller adds it to its
        /// own position. The buffer is passed by ref because a write may replace it with a larger
        /// array, and callers must keep using the reference they get back.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null flight is written as one nil byte and the method returns 1; Deserialize turns
            // that byte back into null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            // Keeping the starting position lets the method return the total length, even though
            // offset moves forward after every element.
            var startOffset = offset;
            // The header is one fixarray byte carrying the count. For 8 this is 0x90 | 8 = 0x98.
            // The MessagePack fixarray form holds at most 15 elements, so a record that grows past
            // 15 fields needs a different header form.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // Id is written without the resolver, in the shortest integer form that fits. For
            // example, Id 5 takes one byte and Id 70000 takes five bytes, one type byte plus four
            // data bytes.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            // GetFormatterWithVerify looks up the formatter for each field's type on every call
            // and throws if the resolver has none registered for it.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.Home, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Serialize(ref bytes, offset, value.Mission, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FlightTargetInfo>().Serialize(ref bytes, offset, value.Target, formatterResolver);
            // The history list goes through the resolver's IList formatter, which in turn decides
            // how each FlightBehaviorInfo element is written.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>>().Serialize(ref bytes, offset, value.BehaviorHistory, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>().Serialize(ref bytes, offset, value.Behavior, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.BuffPublicInfo>>().Serialize(ref bytes, offset, value.AppliedBuffs, formatterResolver);
            // ActionResult is the last element, index 7, matching case 7 in Deserialize. Moving it
            // would shift every reader's view of the array.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult>().Serialize(ref bytes, offset, value.ActionResult, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// readSize comes back as the total number of bytes this object occupies, including any
        /// extra elements that were skipped. The caller can then step past the whole flight without
        /// knowing its layout.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // The nil check must come before the array header is read, because nil is not an array
            // header. Nil is exactly one byte, which is why readSize is set to 1.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The loop runs to the length stored in the header rather than to the eight known
            // fields. A shorter array leaves the later fields at their starting values, and a
            // longer one has its extra elements skipped.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // These locals hold each field until every element has been read. Their declaration
            // order differs from the wire order, which does no harm because the value is chosen by
            // case index. Reference-typed fields stay null when their element is absent.
            global::SA.Shared.Logic.Storable.UserLogic.FlightTargetInfo __Target__ = default(global::SA.Shared.Logic.Storable.UserLogic.FlightTargetInfo);
            global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo> __BehaviorHistory__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>);
            global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo __Behavior__ = default(global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo);
            global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.BuffPublicInfo> __AppliedBuffs__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.BuffPublicInfo>);
            // ActionResult starts as the named None member, so a six- or seven-element array
            // yields None for it rather than some other value.
            global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult __ActionResult__ = global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult.None;
            var __Id__ = default(int);
            var __Home__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            // Mission likewise starts as None, which is the result when the array ends before
            // index 2.
            var __Mission__ = global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType.None;
            
            // Each pass decodes one element. readSize is reused as the out value of whichever
            // reader runs, then added to offset after the switch.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __Home__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Mission__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Target__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FlightTargetInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __BehaviorHistory__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Behavior__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __AppliedBuffs__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.BuffPublicInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __ActionResult__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // An index past 7 comes from an array longer than this reader knows.
                    // ReadNextBlock returns the size of the whole next value, nested contents
                    // included, so it is skipped without being decoded. For example, in a
                    // ten-element array indices 8 and 9 take this path.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                // Every case, the default included, must set readSize. Otherwise offset would
                // advance by the previous element's size and every later read would start at the
                // wrong byte.
                offset += readSize;
            }
            
            // readSize is overwritten here, from the size of the last element to the size of the
            // whole array: header plus all elements, skipped ones included.
            readSize = offset - startOffset;
                    // The object is built only after the whole array has been read, through its
                    // parameterless constructor and property setters. If a nested read throws, no
                    // half-filled flight is returned. The type must keep a reachable parameterless
                    // constructor and settable properties for this to compile.
                    var ____result = new global::SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo();
        ____result.Target = __Target__;
        ____result.BehaviorHistory = __BehaviorHistory__;
        ____result.Behavior = __Behavior__;
        ____result.AppliedBuffs = __AppliedBuffs__;
        ____result.ActionResult = __ActionResult__;
        ____result.Id = __Id__;
        ____result.Home = __Home__;
        ____result.Mission = __Mission__;
        return ____result;
        }
    }

    /// <summary>
    /// Writes an NPC target as a two-element array: PlanetId at 0, NpcId at 1. Nothing in the array
    /// marks it as an NPC target, so a reader must already know the type it expects.
    /// </summary>
    public sealed class FlightNpcTargetInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.FlightNpcTargetInfo>
    {
        /// <summary>
        /// Serialize follows the same pattern as the flight: nil for null, otherwise a header
        /// followed by each field in position order. It returns the bytes written.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.FlightNpcTargetInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The count of 2 becomes the single header byte 0x92. Adding a field means raising
            // this count and adding a matching case in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            // The Guid goes through the resolver's Guid formatter, so its byte form depends on
            // that formatter rather than on this class.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.NpcId, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads the array back by index. A zero-length array still yields an object, with PlanetId
        /// and NpcId left at their type defaults.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.FlightNpcTargetInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header's length, not the known count of two, bounds the loop. A one-element
            // array sets only PlanetId.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __NpcId__ = default(global::System.Guid);
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __PlanetId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __NpcId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 1 are stepped over whole, so a wider array read by
                        // this formatter still leaves offset at the end of the array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // Total bytes consumed, from the header through the last element, replaces the size of
            // the last element.
            readSize = offset - startOffset;
                    // Both fields are assigned only after the loop, so the object never reflects a
                    // partly read array.
                    var ____result = new global::SA.Shared.Logic.Storable.UserLogic.FlightNpcTargetInfo();
        ____result.NpcId = __NpcId__;
        ____result.PlanetId = __PlanetId__;
        return ____result;
        }
    }

    /// <summary>
    /// Writes a player target as a two-element array: PlanetId at 0, UserId at 1. It has the same
    /// outline as the NPC target, but the second element is an integer instead of a Guid.
    /// </summary>
    public sealed class FlightPlayerTargetInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.FlightPlayerTargetInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.FlightPlayerTargetInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // A two-element header, written as one byte, matches the two cases in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            // UserId is written directly as a 32-bit integer in its shortest form. An id below 128
            // takes one byte.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.UserId);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads back the same two positions. Missing elements leave UserId at 0 and PlanetId at
        /// its default.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.FlightPlayerTargetInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __UserId__ = default(int);
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __PlanetId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // UserId is read without the resolver, mirroring the direct WriteInt32 in
                        // Serialize.
                        __UserId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Unknown trailing elements are skipped by size so the returned readSize
                        // still covers the whole array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // readSize becomes the full length of the array, so the caller's offset lands just
            // after this target.
            readSize = offset - startOffset;
                    var ____result = new global::SA.Shared.Logic.Storable.UserLogic.FlightPlayerTargetInfo();
        ____result.UserId = __UserId__;
        ____result.PlanetId = __PlanetId__;
        return ____result;
        }
    }

    /// <summary>
    /// Writes an empty behavior as a five-element array: Status, then the pre-entered, entered,
    /// canceled and finished times at positions 1 to 4. These five positions and types match the
    /// first five of the timeline behavior below. If this reader meets a seven-element timeline
    /// array, it takes indices 0 to 4 and skips 5 and 6.
    /// </summary>
    public sealed class FlightEmptyBehaviorInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.FlightEmptyBehaviorInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.FlightEmptyBehaviorInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Five elements fit in the one-byte header, giving 0x95.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>().Serialize(ref bytes, offset, value.Status, formatterResolver);
            // Each time is a nullable DateTime, so an unset time is written through the
            // Nullable<DateTime> formatter and comes back as null rather than as a date.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref bytes, offset, value.TimePreEntered, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref bytes, offset, value.TimeEntered, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref bytes, offset, value.TimeCanceled, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref bytes, offset, value.TimeFinished, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reading stops at the header's length. A one-element array sets only Status, and all four
        /// times stay null.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.FlightEmptyBehaviorInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Status starts as None, the value that stands for a missing index 0.
            var __Status__ = global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType.None;
            var __TimePreEntered__ = default(global::System.Nullable<global::System.DateTime>);
            var __TimeEntered__ = default(global::System.Nullable<global::System.DateTime>);
            var __TimeCanceled__ = default(global::System.Nullable<global::System.DateTime>);
            var __TimeFinished__ = default(global::System.Nullable<global::System.DateTime>);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Status__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __TimePreEntered__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __TimeEntered__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __TimeCanceled__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __TimeFinished__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Indices past 4 are skipped whole. This is the path that drops
                        // TimelineProcess and ToTargetDuration when a timeline array is read as an
                        // empty behavior.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // The total consumed, header included, is what the caller adds to its own offset.
            readSize = offset - startOffset;
                    // Properties are set only after the loop, so a throw from a nested time
                    // formatter leaves no object behind.
                    var ____result = new global::SA.Shared.Logic.Storable.UserLogic.FlightEmptyBehaviorInfo();
        ____result.Status = __Status__;
        ____result.TimePreEntered = __TimePreEntered__;
        ____result.TimeEntered = __TimeEntered__;
        ____result.TimeCanceled = __TimeCanceled__;
        ____result.TimeFinished = __TimeFinished__;
        return ____result;
        }
    }

    /// <summary>
    /// Writes a timeline behavior as a seven-element array: the same five leading fields as the
    /// empty behavior, then TimelineProcess at 5 and ToTargetDuration at 6.
    /// </summary>
    public sealed class FlightTimelineBehaviorInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.FlightTimelineBehaviorInfo>
    {
        /// <summary>
        /// The order of the Serialize calls below defines the wire positions, and each must line up
        /// with the same-numbered case in Deserialize.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.FlightTimelineBehaviorInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Seven elements; adding a field means changing this count and adding a case 7.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>().Serialize(ref bytes, offset, value.Status, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref bytes, offset, value.TimePreEntered, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref bytes, offset, value.TimeEntered, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref bytes, offset, value.TimeCanceled, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref bytes, offset, value.TimeFinished, formatterResolver);
            // TimelineProcess is a nested object written through the resolver. Its own formatter
            // decides its layout, including how null is stored.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>().Serialize(ref bytes, offset, value.TimelineProcess, formatterResolver);
            // ToTargetDuration is a nullable TimeSpan and is the last element, index 6.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.TimeSpan>>().Serialize(ref bytes, offset, value.ToTargetDuration, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads up to seven known positions. An array written by the five-element empty-behavior
        /// formatter leaves TimelineProcess at its default and ToTargetDuration null.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.FlightTimelineBehaviorInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header's length sets how many elements follow, independent of the seven fields
            // this class knows.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // TimelineProcess keeps its default when the array ends before index 5.
            var __TimelineProcess__ = default(global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo);
            var __Status__ = global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType.None;
            var __TimePreEntered__ = default(global::System.Nullable<global::System.DateTime>);
            var __TimeEntered__ = default(global::System.Nullable<global::System.DateTime>);
            var __TimeCanceled__ = default(global::System.Nullable<global::System.DateTime>);
            var __TimeFinished__ = default(global::System.Nullable<global::System.DateTime>);
            var __ToTargetDuration__ = default(global::System.Nullable<global::System.TimeSpan>);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Status__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __TimePreEntered__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __TimeEntered__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __TimeCanceled__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __TimeFinished__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        // The nested reader reports its own size through readSize, and the loop
                        // adds it to offset below like any other element.
                        __TimelineProcess__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __ToTargetDuration__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.TimeSpan>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 6 are skipped by their full encoded size.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // Replaces the last element's size with the total for the whole array.
            readSize = offset - startOffset;
                    // All seven properties are set together once the array has been fully read.
                    var ____result = new global::SA.Shared.Logic.Storable.UserLogic.FlightTimelineBehaviorInfo();
        ____result.TimelineProcess = __TimelineProcess__;
        ____result.Status = __Status__;
        ____result.TimePreEntered = __TimePreEntered__;
        ____result.TimeEntered = __TimeEntered__;
        ____result.TimeCanceled = __TimeCanceled__;
        ____result.TimeFinished = __TimeFinished__;
        ____result.ToTargetDuration = __ToTargetDuration__;
        return ____result;
        }
    }

    /// <summary>
    /// Writes a daily income entry as a two-element array: DayStartTime at 0, Value at 1.
    /// </summary>
    public sealed class FreeDailyIncomeInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // A two-element header, one byte long.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // The date goes through the resolver's DateTime formatter, so its byte form is decided
            // by that formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.DayStartTime, formatterResolver);
            // Value is an unsigned 32-bit number written in its shortest form. For example, 100
            // takes one byte and 300 takes three, one type byte plus two data bytes.
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.Value);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads the two positions back. An empty array yields default(DateTime) and a Value of 0.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __DayStartTime__ = default(global::System.DateTime);
            var __Value__ = default(uint);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __DayStartTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // Value is read directly as an unsigned 32-bit integer, mirroring the
                        // WriteUInt32 in Serialize.
                        __Value__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Extra elements beyond index 1 are skipped by size.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // Total bytes read, header included.
            readSize = offset - startOffset;
                    // The entry is assembled after the loop so that a failed nested read returns
                    // nothing partial.
                    var ____result = new global::SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo();
        ____result.DayStartTime = __DayStartTime__;
        ____result.Value = __Value__;
        return ____result;
        }
    }

    /// <summary>
    /// Writes installation data as a nine-element array: ClientEnv and BundleId at 0 and 1, then
    /// seven strings at positions 2 to 8. At nine elements it is the widest record here, still
    /// within the 15-element limit of the one-byte header.
    /// </summary>
    public sealed class InstallationDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.InstallationData>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.InstallationData value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The header byte for nine elements is 0x99.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 9);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.ClientEnv>().Serialize(ref bytes, offset, value.ClientEnv, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.ClientBundleId>().Serialize(ref bytes, offset, value.BundleId, formatterResolver);
            // Each string goes through the resolver's string formatter. A null string round-trips
            // as null, the same value an absent trailing element leaves.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.PartnerId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.LoginPartnerId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AdjustPartnerId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AdjustLoginPartnerId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Locale, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AppsFlyerId, formatterResolver);
            // The last string is at index 8 and pairs with case 8 in Deserialize.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AdJustId, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads the nine positions back. An array cut short leaves the remaining strings null and
        /// the enums at None.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.InstallationData Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Both enums start as their named None members, which is what an array shorter than
            // one or two elements yields for them.
            var __ClientEnv__ = global::SA.Shared.Logic.Storable.UserLogic.ClientEnv.None;
            var __BundleId__ = global::SA.Shared.Logic.Storable.UserLogic.ClientBundleId.None;
            var __PartnerId__ = default(string);
            var __LoginPartnerId__ = default(string);
            var __AdjustPartnerId__ = default(string);
            var __AdjustLoginPartnerId__ = default(string);
            var __Locale__ = default(string);
            var __AppsFlyerId__ = default(string);
            var __AdJustId__ = default(string);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ClientEnv__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.ClientEnv>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __BundleId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.ClientBundleId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // The seven string positions are told apart only by index, so reordering
                        // the Serialize calls would silently swap their values.
                        __PartnerId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __LoginPartnerId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __AdjustPartnerId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __AdjustLoginPartnerId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __Locale__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __AppsFlyerId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __AdJustId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions past 8 are skipped whole, letting a wider array still be read.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // readSize now covers the whole array, so the caller moves past the installation data
            // in one step.
            readSize = offset - startOffset;
                    // All nine properties are set together after the loop, through the
                    // parameterless constructor and setters.
                    var ____result = new global::SA.Shared.Logic.Storable.UserLogic.InstallationData();
        ____result.ClientEnv = __ClientEnv__;
        ____result.BundleId = __BundleId__;
        ____result.PartnerId = __PartnerId__;
        ____result.LoginPartnerId = __LoginPartnerId__;
        ____result.AdjustPartnerId = __AdjustPartnerId__;
        ____result.AdjustLoginPartnerId = __AdjustLoginPartnerId__;
        ____result.Locale = __Locale__;
        ____result.AppsFlyerId = __AppsFlyerId__;
        ____result.AdJustId = __AdJustId__;
        return ____result;
        }
    }

}
