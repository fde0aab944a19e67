// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// ZoomInfo travels as a three-element positional array. It holds the PlanetDynamicInfos array,
    /// the NpcInfos array and the Flights array at indexes 0 to 2, and a null reference becomes one
    /// nil byte.
    /// </summary>
    public sealed class ZoomInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.GalaxyLogic.ZoomInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.GalaxyLogic.ZoomInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of 3 must equal the number of array writes below, and the order must match
            // the cases in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // Each array is written whole by the resolver's formatter for that array type. The
            // returned size covers every element, so offset is ready for the next array.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic[]>().Serialize(ref bytes, offset, value.PlanetDynamicInfos, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo[]>().Serialize(ref bytes, offset, value.NpcInfos, formatterResolver);
            // Flights holds FlightReportInfo entries, which are written through the resolver like
            // the two arrays before them.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]>().Serialize(ref bytes, offset, value.Flights, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.GalaxyLogic.ZoomInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil input gives back a null ZoomInfo and consumes one byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __PlanetDynamicInfos__ = default(global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic[]);
            var __NpcInfos__ = default(global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo[]);
            var __Flights__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]);

            // Arrays are read by index. If the data has only two elements, Flights stays null.
            // Indexes past 2 are skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __PlanetDynamicInfos__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __NpcInfos__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Flights__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // The skip advances past the whole unknown element, however deeply it is
                        // nested, so later data is not misread.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The span runs from the array header to the end of the last element read or skipped.
            readSize = offset - startOffset;

            // All three properties are always assigned, so a missing array shows up as null on the
            // result.
            var ____result = new global::SA.Shared.Logic.Transferable.GalaxyLogic.ZoomInfo();
            ____result.PlanetDynamicInfos = __PlanetDynamicInfos__;
            ____result.NpcInfos = __NpcInfos__;
            ____result.Flights = __Flights__;
            return ____result;
        }
    }
}
