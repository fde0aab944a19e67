/*
 * Converts seven user-state types to and from MessagePack arrays, with one formatter class per
 * type and a matching Serialize and Deserialize in each. Serialize writes nil for a null instance.
 * Otherwise it writes a one-byte array header followed by each property at a fixed index: bools
 * and integers are written directly, while strings, dates, GUIDs, arrays, lists and nested objects
 * go through formatters taken from the resolver. Deserialize reads the header's element count and
 * walks the elements by index. It skips any index beyond the known ones, leaves properties missing
 * from a shorter array at their defaults, and builds the object in one initializer. Both methods
 * report how many bytes they produced or consumed, so a caller can step through a buffer holding
 * several values in a row.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using MessagePack.Formatters;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Stores a GlobalTimelineProcessInfo as a five-element array: index 0 IsStarted, 1 StartTime,
    /// 2 StopTime, 3 Name, 4 Id. Nothing but position identifies a field, so the write order in
    /// Serialize and the case numbers in Deserialize must stay in step.
    /// </summary>
    public sealed class GlobalTimelineProcessInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.GlobalTimelineProcessInfo>
    {
        /// <summary>
        /// Returns the number of bytes written from offset onward. bytes is passed by ref because
        /// the library writers can replace the array with a larger one when it runs out of room, so
        /// callers must keep using the array they get back.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.GlobalTimelineProcessInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null instance becomes the single nil byte, which Deserialize detects with IsNil
            // and turns back into null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            // startOffset is kept so the method can return its total advance, since each writer
            // below returns only its own byte count.
            var startOffset = offset;
            // The header stores the count 5 in one byte, which the MessagePack fixarray form
            // allows only for counts from 0 to 15. That count must equal the number of values
            // written after it, or a reader would mis-split the following data.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            // A bool needs no formatter lookup and is written directly as a single byte.
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsStarted);
            // DateTime, string and Guid go through the resolver, so their wire form is whatever
            // the configured resolver's formatters produce. GetFormatterWithVerify throws if the
            // resolver has no formatter for the type.
            offset += formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref bytes, offset, value.StartTime, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref bytes, offset, value.StopTime, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<System.Guid>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // Example: a 1-byte header plus the 1-byte bool plus the sizes returned by the four
            // delegated formatters gives the value returned here.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one value starting at offset and sets readSize to every byte it consumed,
        /// including skipped extra elements, so the caller can continue right after this value.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.GlobalTimelineProcessInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // The nil marker is exactly one byte, so readSize is 1 and nothing further is read.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length comes from the payload, not from the 5 that Serialize writes, so arrays with
            // fewer or more elements still parse.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // The locals start at their type defaults, and any index the array does not reach
            // leaves its property at that default. For example, a three-element array yields a
            // null Name and Guid.Empty for Id.
            System.Guid __Id__ = default(System.Guid);
            bool __IsStarted__ = default(bool);
            System.DateTime __StartTime__ = default(System.DateTime);
            System.DateTime __StopTime__ = default(System.DateTime);
            string __Name__ = default(string);

            // Each pass reads the element at index i and sets readSize to that element's size. The
            // shared offset += readSize after the switch is what moves to the next element, so
            // every branch must assign readSize.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __IsStarted__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 1:
                        // StartTime and StopTime share a type, so only their case numbers, 1 and
                        // 2, decide which one receives which stored date.
                        __StartTime__ = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __StopTime__ = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Id__ = formatterResolver.GetFormatterWithVerify<System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Indexes past 4 match no property. ReadNextBlock measures the whole next
                        // value, nested contents included, so that value is stepped over without
                        // being decoded.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize is overwritten with the full span from the array header to the end of the
            // last element, replacing the size of the last single element read inside the loop.
            readSize = offset - startOffset;
            // The object is built only after every element is read. The initializer order does not
            // matter here; only the switch indexes decide which element fills which property.
            return new global::SA.Shared.Logic.Storable.UserLogic.GlobalTimelineProcessInfo
            {
                Id = __Id__,
                IsStarted = __IsStarted__,
                StartTime = __StartTime__,
                StopTime = __StopTime__,
                Name = __Name__

            };
        }
    }

    /// <summary>
    /// Stores a UnitPresetSlotInfo as a two-element array: index 0 is the Int32 Id and index 1 is
    /// the Units array. The layout of each UnitPresetInfo inside Units is decided by whatever
    /// formatter the resolver supplies for that array type.
    /// </summary>
    public sealed class UnitPresetSlotInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 2 in the header must match the two values written below, Id and then
            // Units.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            // Units is delegated whole to the array formatter, which writes its own length and
            // elements after the Id, whether the array is empty or has many entries.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo[]>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // With a one-element payload only Id is read, and Units stays null rather than
            // becoming an empty array.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            int __Id__ = default(int);
            global::SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo[] __Units__ = default(global::SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo[]);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // ReadInt32 sets readSize to however many bytes the stored integer's
                        // encoding used, so the following offset step is correct for small and
                        // large Ids alike.
                        __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __Units__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any third or later element is skipped whole, so extra trailing data does
                        // not disturb Id or Units.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // This is the total consumed from the array header through the last element, whether
            // that element was read or skipped.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo
            {
                Id = __Id__,
                Units = __Units__

            };
        }
    }

    /// <summary>
    /// Stores a UserCorporationModuleInfo as a two-element array: index 0
    /// IsJoinOrCreateRawardReceived, index 1 CorporationHistory.
    /// </summary>
    public sealed class UserCorporationModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsJoinOrCreateRawardReceived);
            // CorporationHistory is requested as IList<HistoricalCorporationInfo>, so the
            // formatter comes from the resolver for that interface type, not for the concrete list
            // the property holds at run time.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo>>().Serialize(ref bytes, offset, value.CorporationHistory, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            bool __IsJoinOrCreateRawardReceived__ = default(bool);
            // After Deserialize, this holds whatever IList the resolver's formatter builds, or
            // null when the payload has fewer than two elements.
            global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo> __CorporationHistory__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo>);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The flag comes first, so a one-element payload still restores it while
                        // leaving the history at its default.
                        __IsJoinOrCreateRawardReceived__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 1:
                        __CorporationHistory__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Spans the header and every element read or skipped, so a caller reading a sequence
            // lands on the next value.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfo
            {
                IsJoinOrCreateRawardReceived = __IsJoinOrCreateRawardReceived__,
                CorporationHistory = __CorporationHistory__

            };
        }
    }

    /// <summary>
    /// Stores a UserFlightsModuleInfo as a two-element array with the list first: index 0 Flights,
    /// index 1 LastFlightId.
    /// </summary>
    public sealed class UserFlightsModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // Flights is a List of FlightInfoBase, and the resolver's formatter for that list type
            // decides how each element is written.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.FlightInfoBase>>().Serialize(ref bytes, offset, value.Flights, formatterResolver);
            // LastFlightId comes after the whole Flights list in the buffer, so its position
            // depends on the list's encoded size.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.LastFlightId);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.FlightInfoBase> __Flights__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.FlightInfoBase>);
            // If the payload stops after Flights, LastFlightId stays 0.
            int __LastFlightId__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Flights__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.FlightInfoBase>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // offset here already points past the whole list, because the list
                        // formatter's readSize covered every nested element.
                        __LastFlightId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfo
            {
                Flights = __Flights__,
                LastFlightId = __LastFlightId__

            };
        }
    }

    /// <summary>
    /// Stores a UserGameStatsModuleInfo as a four-element array: index 0 Name, 1 CustomNameEntered,
    /// 2 Admin, 3 Rights.
    /// </summary>
    public sealed class UserGameStatsModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 4 must match the four writes below; adding a property means raising it and
            // adding the matching case in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.CustomNameEntered);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.Admin);
            // Rights is written as a plain Int32, matched by ReadInt32 at index 3.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Rights);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            string __Name__ = default(string);
            bool __CustomNameEntered__ = default(bool);
            bool __Admin__ = default(bool);
            int __Rights__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __CustomNameEntered__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 2:
                        // CustomNameEntered and Admin are adjacent bools, so swapping their case
                        // numbers would silently exchange their values; nothing but the index
                        // tells them apart.
                        __Admin__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 3:
                        __Rights__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements beyond index 3 are skipped, so Name, both flags and Rights are
                        // still restored from a longer array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfo
            {
                Name = __Name__,
                CustomNameEntered = __CustomNameEntered__,
                Admin = __Admin__,
                Rights = __Rights__

            };
        }
    }

    /// <summary>
    /// Stores a UserSystemModuleInfo as a fifteen-element array, from index 0 IsMerged through
    /// index 14 PayCount, in the order Serialize writes them.
    /// </summary>
    public sealed class UserSystemModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // 15 is the largest count a one-byte fixarray header can hold, so this header leaves
            // no room for one more element.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 15);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsMerged);
            // RealmHistory is delegated to the resolver's string[] formatter, which writes the
            // array's own length and entries.
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.RealmHistory, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.LoginCount);
            // Four DateTime values follow at indexes 3 to 6: FirstLoginTime, PreviousLoginTime,
            // LoginTime, LastTimingsUpdate. They share a type, so only their position separates
            // them.
            offset += formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref bytes, offset, value.FirstLoginTime, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref bytes, offset, value.PreviousLoginTime, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref bytes, offset, value.LoginTime, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref bytes, offset, value.LastTimingsUpdate, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.LastTimelineProcessId);
            // InstallationData, PushSettings, UserReportId, FleetPresets and Bookmarks occupy
            // indexes 8 to 12, each encoded by the resolver's formatter for its type. FleetPresets
            // is requested as a UnitPresetSlotInfo[].
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.InstallationData>().Serialize(ref bytes, offset, value.InstallationData, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.PushSettings>().Serialize(ref bytes, offset, value.PushSettings, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.UserReportId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo[]>().Serialize(ref bytes, offset, value.FleetPresets, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.BookmarksInfo>().Serialize(ref bytes, offset, value.Bookmarks, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AvatarUrl, formatterResolver);
            // PayCount is the last element, at index 14.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.PayCount);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // A payload with fewer elements, for example fourteen, ends the loop after index 13
            // and leaves PayCount at 0.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            bool __IsMerged__ = default(bool);
            string[] __RealmHistory__ = default(string[]);
            int __LoginCount__ = default(int);
            System.DateTime __FirstLoginTime__ = default(System.DateTime);
            System.DateTime __PreviousLoginTime__ = default(System.DateTime);
            System.DateTime __LoginTime__ = default(System.DateTime);
            System.DateTime __LastTimingsUpdate__ = default(System.DateTime);
            int __LastTimelineProcessId__ = default(int);
            global::SA.Shared.Logic.Storable.UserLogic.InstallationData __InstallationData__ = default(global::SA.Shared.Logic.Storable.UserLogic.InstallationData);
            global::SA.Shared.Logic.Modules.UserLogic.PushSettings __PushSettings__ = default(global::SA.Shared.Logic.Modules.UserLogic.PushSettings);
            System.Guid __UserReportId__ = default(System.Guid);
            global::SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo[] __FleetPresets__ = default(global::SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo[]);
            global::SA.Shared.Logic.Storable.UserLogic.BookmarksInfo __Bookmarks__ = default(global::SA.Shared.Logic.Storable.UserLogic.BookmarksInfo);
            string __AvatarUrl__ = default(string);
            // Zero here equals default(int), so a missing PayCount reads as 0, the same as the
            // other integer fields.
            int __PayCount__ = 0;

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __IsMerged__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 1:
                        __RealmHistory__ = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __LoginCount__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __FirstLoginTime__ = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __PreviousLoginTime__ = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __LoginTime__ = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __LastTimingsUpdate__ = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        // LastTimelineProcessId sits between the dates and the nested objects;
                        // moving it would shift the index of every element after it.
                        __LastTimelineProcessId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 8:
                        __InstallationData__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.InstallationData>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __PushSettings__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.PushSettings>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __UserReportId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 11:
                        __FleetPresets__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 12:
                        __Bookmarks__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.BookmarksInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 13:
                        __AvatarUrl__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 14:
                        __PayCount__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Indexes past 14 are skipped whole, so extra trailing elements leave all
                        // fifteen known properties intact.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Covers the header and all elements, nested contents included, since each delegated
            // formatter reported its own full size.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfo
            {
                IsMerged = __IsMerged__,
                RealmHistory = __RealmHistory__,
                LoginCount = __LoginCount__,
                FirstLoginTime = __FirstLoginTime__,
                PreviousLoginTime = __PreviousLoginTime__,
                LoginTime = __LoginTime__,
                LastTimingsUpdate = __LastTimingsUpdate__,
                LastTimelineProcessId = __LastTimelineProcessId__,
                InstallationData = __InstallationData__,
                PushSettings = __PushSettings__,
                UserReportId = __UserReportId__,
                FleetPresets = __FleetPresets__,
                Bookmarks = __Bookmarks__,
                AvatarUrl = __AvatarUrl__,
                PayCount = __PayCount__
            };
        }
    }

    /// <summary>
    /// Stores a UserMessengerModuleInfo as a one-element array holding the Int64 ContactId.
    /// </summary>
    public sealed class UserMessengerModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfo>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // ContactId uses the 64-bit writer and is matched by ReadInt64 in Deserialize, so
            // values outside the Int32 range survive a round trip.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.ContactId);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // An empty array (length 0) skips the loop and yields ContactId 0.
            long __ContactId__ = default(long);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ContactId__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    default:
                        // Any element after the first is stepped over, so only index 0 affects the
                        // result.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfo
            {
                ContactId = __ContactId__
            };

        }
    }
}
