// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// FlightPublicInfo travels as a twelve-element positional array. The order is Status, Mission,
    /// Power, Capacity, Buffs, Id, TimeFlightStarted, TimeFlightEnded, PlanetFrom, PlanetTo, Units
    /// and Resources. A null reference becomes a single nil byte.
    /// </summary>
    public sealed class FlightPublicInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.FlightPublicInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.FlightPublicInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Twelve fits the one-byte fixed array header, which can hold counts up to 15. Adding
            // more than three more positions would go past what this header can encode.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 12);
            // Status and Mission are enums written by the resolver's formatters for their own
            // types. Deserialize must request exactly the same types at indexes 0 and 1.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>().Serialize(ref bytes, offset, value.Status, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Serialize(ref bytes, offset, value.Mission, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Power, formatterResolver);
            // Capacity goes through the resolver's decimal formatter, and case 3 reads it back
            // with the same formatter. The two sides must agree on the type, or the byte counts
            // will drift.
            offset += formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref bytes, offset, value.Capacity, formatterResolver);
            // Buffs, Units and Resources are nested values. Each call returns the full size of
            // everything it wrote for that value, so offset lands just past it before the next
            // property is written.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff[]>().Serialize(ref bytes, offset, value.Buffs, formatterResolver);
            // Id sits at index 5, not 0. Only the order of these calls sets the wire layout,
            // whatever the property means.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // Both timestamps use the resolver's DateTime formatter, and cases 6 and 7 use the
            // same one to read them back.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeFlightStarted, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeFlightEnded, formatterResolver);
            // PlanetFrom and PlanetTo share a type. If these two lines were swapped, old data
            // would still decode without error but with origin and destination silently exchanged.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetFrom, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetTo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Serialize(ref bytes, offset, value.Resources, formatterResolver);
            // The result counts the header and all twelve values, and the caller adds it to its
            // own offset.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.FlightPublicInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker means the reference was null. The nil is one byte, so readSize is 1.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The length in the header can differ from 12. Elements are read only up to that
            // length.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Status__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType);
            var __Mission__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType);
            var __Power__ = default(long);
            var __Capacity__ = default(decimal);
            var __Buffs__ = default(global::SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff[]);
            var __Id__ = default(int);
            var __TimeFlightStarted__ = default(global::System.DateTime);
            var __TimeFlightEnded__ = default(global::System.DateTime);
            var __PlanetFrom__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __PlanetTo__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Units__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>);
            var __Resources__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);

            // Inside the loop, each case's out readSize replaces the previous size, including the
            // header's. That size is then added to offset so the next index starts at the right
            // byte.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Status__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Mission__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Power__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Capacity__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Buffs__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __TimeFlightStarted__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __TimeFlightEnded__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __PlanetFrom__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __PlanetTo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __Units__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.Reports.EntityInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 11:
                        __Resources__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 11 are skipped whole. Any property whose index was
                        // not reached keeps its default, such as null for Units or 0 for Power.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every later index depends on this sum. If a nested formatter reported the wrong
                // size, all later properties would be read from the wrong bytes.
                offset += readSize;
            }

            // The final readSize is the whole array's span, not the last element's size.
            readSize = offset - startOffset;

            // The object is built only after all elements are read, and every property is assigned
            // whether or not its element was present.
            var ____result = new global::SA.Shared.Logic.Transferable.FlightPublicInfo();
            ____result.Status = __Status__;
            ____result.Mission = __Mission__;
            ____result.Power = __Power__;
            ____result.Capacity = __Capacity__;
            ____result.Buffs = __Buffs__;
            ____result.Id = __Id__;
            ____result.TimeFlightStarted = __TimeFlightStarted__;
            ____result.TimeFlightEnded = __TimeFlightEnded__;
            ____result.PlanetFrom = __PlanetFrom__;
            ____result.PlanetTo = __PlanetTo__;
            ____result.Units = __Units__;
            ____result.Resources = __Resources__;
            return ____result;
        }
    }
}
