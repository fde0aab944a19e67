// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts a FleetFlightInfo to and from an eleven-element MessagePack array, with each
    /// position acting as the key for one field, from 0 (Id) through 10 (TakenFromBunker). Every
    /// field goes to the formatter the resolver returns for its declared type, so nested values
    /// such as Target, Behavior, Fleet and the three lists are encoded by those formatters and
    /// embedded in place. Serialize's write order, the header count and Deserialize's case numbers
    /// describe one layout. Changing one without the others shifts every later field when stored
    /// bytes are read back.
    /// </summary>
    public sealed class FleetFlightInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null flight is written as the one-byte nil marker, which Deserialize reads back as
            // null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // This one-byte header form holds counts only up to 15, so eleven fits. The number
            // must match the eleven writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 11);
            // Each call returns its encoded size, and adding it to offset places the next field
            // directly after the previous one.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.Home, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Serialize(ref bytes, offset, value.Mission, formatterResolver);
            // Target, BehaviorHistory and Behavior are declared with base types. How the concrete
            // object is written is decided by the formatter the resolver returns for that declared
            // type.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FlightTargetInfo>().Serialize(ref bytes, offset, value.Target, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>>().Serialize(ref bytes, offset, value.BehaviorHistory, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>().Serialize(ref bytes, offset, value.Behavior, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.BuffPublicInfo>>().Serialize(ref bytes, offset, value.AppliedBuffs, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult>().Serialize(ref bytes, offset, value.ActionResult, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.FleetInfo>().Serialize(ref bytes, offset, value.Fleet, formatterResolver);
            // SpeedFactor is a byte, so only values from 0 to 255 can be stored in it.
            offset += formatterResolver.GetFormatterWithVerify<byte>().Serialize(ref bytes, offset, value.SpeedFactor, formatterResolver);
            // TakenFromBunker is the last field at key 10. A new field would go after it as key
            // 11, with the header count raised to match.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Serialize(ref bytes, offset, value.TakenFromBunker, formatterResolver);
            // Returns the bytes written so the caller can advance its own offset.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte long.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The count comes from the data, so arrays written with fewer or more than eleven
            // elements can still be read.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Every local starts at its type default, and any key missing from the array leaves
            // its field there. A nine-element array, for example, leaves SpeedFactor at 0 and
            // TakenFromBunker null.
            var __Id__ = default(int);
            var __Home__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Mission__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType);
            var __Target__ = default(global::SA.Shared.Logic.Storable.UserLogic.FlightTargetInfo);
            var __BehaviorHistory__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>);
            var __Behavior__ = default(global::SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo);
            var __AppliedBuffs__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.BuffPublicInfo>);
            var __ActionResult__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult);
            var __Fleet__ = default(global::SA.Shared.Logic.Storable.Planet.FleetInfo);
            var __SpeedFactor__ = default(byte);
            var __TakenFromBunker__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);

            for (int i = 0; i < length; i++)
            {
                // Position equals key, so the case number is the field index used in Serialize.
                var key = i;
                switch (key)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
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
                    case 8:
                        __Fleet__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.FleetInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __SpeedFactor__ = formatterResolver.GetFormatterWithVerify<byte>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __TakenFromBunker__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any element at index 11 or above is skipped as a whole block and its
                        // value is discarded.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Moves past the element just handled, using the size reported by its formatter or
                // by ReadNextBlock.
                offset += readSize;
            }

            // readSize is reused by every nested call. Here it is overwritten with the total span
            // from startOffset, which the caller relies on.
            readSize = offset - startOffset;

            // The object is built only after the whole array has been consumed, then filled field
            // by field in key order.
            var ____result = new global::SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo();
            ____result.Id = __Id__;
            ____result.Home = __Home__;
            ____result.Mission = __Mission__;
            ____result.Target = __Target__;
            ____result.BehaviorHistory = __BehaviorHistory__;
            ____result.Behavior = __Behavior__;
            ____result.AppliedBuffs = __AppliedBuffs__;
            ____result.ActionResult = __ActionResult__;
            ____result.Fleet = __Fleet__;
            ____result.SpeedFactor = __SpeedFactor__;
            ____result.TakenFromBunker = __TakenFromBunker__;
            return ____result;
        }
    }
}
