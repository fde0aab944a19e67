// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts PlanetBuildingsInfo to and from a three-element array: construction slots at
    /// position 0, buildings at 1 and BuildingIndex at 2. UserPlanetInfo holds this type as its
    /// element at position 2, so this layout is nested inside each planet's bytes.
    /// </summary>
    public sealed class PlanetBuildingsInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfo>
    {
        /// <summary>
        /// Returns the number of bytes written, including everything the two nested list formatters
        /// write. The buffer may be replaced while it is being written.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null value costs one nil byte and has no array header.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The element count must match the three values written below and the three cases in
            // Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // GetFormatterWithVerify throws when the resolver has no formatter for the requested
            // type. The lookup is by the exact declared type IList<ConstructionSlotInfo>, so
            // changing the property type also changes which formatter is used.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo>>().Serialize(ref bytes, offset, value.SlotsInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.BuildingInfo>>().Serialize(ref bytes, offset, value.Buildings, formatterResolver);
            // BuildingIndex is a ushort, so its values range from 0 to 65535.
            offset += formatterResolver.GetFormatterWithVerify<ushort>().Serialize(ref bytes, offset, value.BuildingIndex, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one value at offset and sets readSize to the bytes it consumed. For nil that is 1,
        /// and otherwise it is the header plus all elements.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header's size is added to offset before the loop, so the first element is read
            // from just past the header.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // These locals keep their defaults when the array is shorter than three elements. For
            // example, a one-element array gives BuildingIndex 0 and leaves Buildings null.
            var __SlotsInfo__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo>);
            var __Buildings__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.BuildingInfo>);
            var __BuildingIndex__ = default(ushort);

            // Each pass decodes the element at offset and then advances by the readSize that the
            // call reported. Every later element depends on each nested formatter reporting
            // exactly the bytes it consumed.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __SlotsInfo__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Buildings__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.Planet.BuildingInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __BuildingIndex__ = formatterResolver.GetFormatterWithVerify<ushort>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions 3 and above are skipped whole, so an array with extra trailing
                        // elements still decodes its first three.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The total is measured from startOffset, so it includes the header that was counted
            // before the loop.
            readSize = offset - startOffset;

            // The lists are assigned exactly as the list formatters returned them, and no copying
            // happens in this method.
            var ____result = new global::SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfo();
            ____result.SlotsInfo = __SlotsInfo__;
            ____result.Buildings = __Buildings__;
            ____result.BuildingIndex = __BuildingIndex__;
            return ____result;
        }
    }
}
