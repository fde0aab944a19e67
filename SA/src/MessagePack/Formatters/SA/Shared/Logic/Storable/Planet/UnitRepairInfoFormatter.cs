// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts UnitRepairInfo to and from a three-element array: TimelineProcess at position 0,
    /// IsComplete at 1 and the Units list at 2. TWCBuildingInfo holds these objects in its
    /// RepairsInfo list.
    /// </summary>
    public sealed class UnitRepairInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.UnitRepairInfo>
    {
        /// <summary>
        /// Returns the bytes written at offset, or 1 for a null value.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.UnitRepairInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count of 3 must match the three values below and the three cases in
            // Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // TimelineProcessInfo is encoded by the resolver's formatter for that type. A null
            // value still takes position 0.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>().Serialize(ref bytes, offset, value.TimelineProcess, formatterResolver);
            // The completion flag sits at position 1, as it does in UnitProductionInfo.
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.IsComplete, formatterResolver);
            // The formatter is looked up by the concrete type List<UnitInfo> from UserLogic, and
            // each unit is encoded by the resolver's UnitInfo formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one value at offset and reports the bytes consumed through readSize.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Planet.UnitRepairInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TimelineProcess__ = default(global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo);
            var __IsComplete__ = default(bool);
            // With a two-element array, Units stays null. With a one-element array, IsComplete is
            // also false.
            var __Units__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);

            // Positions are read in order, and offset advances by each element's reported size.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __TimelineProcess__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __IsComplete__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Units__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions 3 and above are skipped whole.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total bytes of this repair entry, which the list formatter adds to move to the next
            // entry.
            readSize = offset - startOffset;

            // Units keeps the list reference exactly as decoded.
            var ____result = new global::SA.Shared.Logic.Storable.Planet.UnitRepairInfo();
            ____result.TimelineProcess = __TimelineProcess__;
            ____result.IsComplete = __IsComplete__;
            ____result.Units = __Units__;
            return ____result;
        }
    }
}
