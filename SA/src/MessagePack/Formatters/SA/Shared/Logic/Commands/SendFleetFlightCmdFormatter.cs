// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Serializes SendFleetFlightCmd as a six-element array, and Deserialize reads it back by
    /// position. Units is at 0, TargetPlanet at 1, SpeedFactor at 2, TimeStart at 3, Mission at 4
    /// and Resources at 5. Each member is handed to the resolver's formatter for its own type, so
    /// UnitInfo, PlanetId and Resources must have formatters registered in the same resolver, or
    /// GetFormatterWithVerify throws. The array form relies only on position, so the write order
    /// here and the case numbers in Deserialize must stay paired.
    /// </summary>
    public sealed class SendFleetFlightCmdFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.SendFleetFlightCmd>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.SendFleetFlightCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Six is within the one-byte fixarray range of 0 to 15. The count must match the six
            // values written below, so adding a member means raising this count and appending the
            // new value after Resources.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // Units is written first, as a nested list; a null list is written as nil.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.TargetPlanet, formatterResolver);
            // SpeedFactor goes through the float formatter, which stores a 32-bit float.
            offset += formatterResolver.GetFormatterWithVerify<float>().Serialize(ref bytes, offset, value.SpeedFactor, formatterResolver);
            // TimeStart is written by the resolver's DateTime formatter; how it stores the date
            // depends on that formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeStart, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Serialize(ref bytes, offset, value.Mission, formatterResolver);
            // Resources is last, at position 5, and holds whatever its own formatter writes for
            // the Resources type.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Serialize(ref bytes, offset, value.Resources, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.SendFleetFlightCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // These defaults survive for any position the data lacks. An array of length 3 fills
            // Units, TargetPlanet and SpeedFactor, and leaves TimeStart, Mission and Resources at
            // their defaults.
            var __Units__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);
            var __TargetPlanet__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __SpeedFactor__ = default(float);
            var __TimeStart__ = default(global::System.DateTime);
            var __Mission__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType);
            var __Resources__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);

            // Trace for a seven-element array: i=0 to 5 fill the six members in order, and i=6
            // reaches the default branch and is skipped. The result is still built from the first
            // six.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Units__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __TargetPlanet__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __SpeedFactor__ = formatterResolver.GetFormatterWithVerify<float>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __TimeStart__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Mission__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Resources__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Nested values such as the Units list can span many bytes; the readSize from
                // their formatter moves offset past all of them at once.
                offset += readSize;
            }

            // The byte count runs from the outer header to the end of the last element read or
            // skipped.
            readSize = offset - startOffset;

            // Members are assigned only after the whole array has been read, so a formatter that
            // throws partway through leaves no partly built command.
            var ____result = new global::SA.Shared.Logic.Commands.SendFleetFlightCmd();
            ____result.Units = __Units__;
            ____result.TargetPlanet = __TargetPlanet__;
            ____result.SpeedFactor = __SpeedFactor__;
            ____result.TimeStart = __TimeStart__;
            ____result.Mission = __Mission__;
            ____result.Resources = __Resources__;
            return ____result;
        }
    }
}
