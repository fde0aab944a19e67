// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Encodes SendPlainFlightCmd as a three-element array: TargetPlanet at 0, Mission at 1 and
    /// StartTime at 2. These positions differ from SendFleetFlightCmd, where TargetPlanet is at 1
    /// and the time is at 3, so the two encodings cannot be read with each other's formatter.
    /// </summary>
    public sealed class SendPlainFlightCmdFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.SendPlainFlightCmd>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.SendPlainFlightCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count of 3 must stay equal to the number of values written below, or the
            // reader's positions shift.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // PlanetId is encoded by its own formatter from the resolver, so its layout depends on
            // that formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.TargetPlanet, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Serialize(ref bytes, offset, value.Mission, formatterResolver);
            // StartTime is written last; data written before it existed will simply have two
            // elements.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.StartTime, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.SendPlainFlightCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // If the data holds only positions 0 and 1, StartTime keeps default(DateTime) instead
            // of raising an error.
            var __TargetPlanet__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Mission__ = default(global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType);
            var __StartTime__ = default(global::System.DateTime);

            // Trace for [planet, mission, time]: i=0 reads the PlanetId, i=1 the FlightMissionType
            // and i=2 the DateTime. Any fourth element is skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __TargetPlanet__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Mission__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __StartTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Whichever branch ran has set readSize, and adding it here keeps offset aligned
                // for the next element.
                offset += readSize;
            }

            // The final readSize covers the header and every element, so the caller can move
            // straight to the next value.
            readSize = offset - startOffset;

            // The command is built only after the loop ends, from the values collected in the
            // locals.
            var ____result = new global::SA.Shared.Logic.Commands.SendPlainFlightCmd();
            ____result.TargetPlanet = __TargetPlanet__;
            ____result.Mission = __Mission__;
            ____result.StartTime = __StartTime__;
            return ____result;
        }
    }
}
