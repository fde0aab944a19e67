// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Encodes Cheat_CreateFleet as a four-element array of doubles, by position: UnitsCoefficient
    /// at 0, BattleUnitsTimeS at 1, DefenseUnitsTimeS at 2 and CivilUnitsTimeS at 3. Decoding uses
    /// the same order.
    /// </summary>
    public sealed class Cheat_CreateFleetFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet>
    {
        /// <summary>
        /// Returns the bytes written. Each double uses the library's nine-byte 64-bit float form,
        /// so with the one-byte header a non-null value takes 1 + 4 × 9 = 37 bytes.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null is written as one nil byte.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of 4 must equal the number of writes below. Inserting or reordering a
            // property changes which value every later reader sees at each index.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.UnitsCoefficient, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.BattleUnitsTimeS, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.DefenseUnitsTimeS, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.CivilUnitsTimeS, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A single nil byte decodes to a null command.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // Takes the element count from the header and moves offset past it.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // These locals default to 0.0. A value missing from a shorter array stays 0.0.
            var __UnitsCoefficient__ = default(double);
            var __BattleUnitsTimeS__ = default(double);
            var __DefenseUnitsTimeS__ = default(double);
            var __CivilUnitsTimeS__ = default(double);

            // Index i picks the property. With a two-element array, only UnitsCoefficient and
            // BattleUnitsTimeS are filled, and elements past index 3 are skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __UnitsCoefficient__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __BattleUnitsTimeS__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __DefenseUnitsTimeS__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __CivilUnitsTimeS__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each double read leaves its encoded length in readSize, and offset moves by that
                // length.
                offset += readSize;
            }

            // For a full four-value array this comes to 37, matching what Serialize returns.
            readSize = offset - startOffset;

            // Properties are set only after the loop, so the object never sees partial values
            // mid-read.
            var ____result = new global::SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet();
            ____result.UnitsCoefficient = __UnitsCoefficient__;
            ____result.BattleUnitsTimeS = __BattleUnitsTimeS__;
            ____result.DefenseUnitsTimeS = __DefenseUnitsTimeS__;
            ____result.CivilUnitsTimeS = __CivilUnitsTimeS__;
            return ____result;
        }
    }
}
