// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts the PlanetLow5Days cheat command to and from MessagePack as a four-element array of
    /// doubles in fixed order: BuildingsLevelsCoefficient, TechsLevelsCoefficient,
    /// ResourcesCoefficient, PremiumCoefficient, with nil for a null command. Serialize writes
    /// positions 0 to 3 and Deserialize maps the same positions back, so changing the order on one
    /// side alone swaps coefficients. Missing trailing positions fall back to 0.0 and extra ones
    /// are skipped.
    /// </summary>
    public sealed class Cheat_PlanetLow5DaysCmdFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header is one byte for a count of 4, and with the standard double formatter each
            // value is a 9-byte float64, so a non-null command takes 1 + 4 × 9 = 37 bytes, which
            // is the return value.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // This write order must match the case numbers in Deserialize, because positions and
            // not names identify each coefficient.
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.BuildingsLevelsCoefficient, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.TechsLevelsCoefficient, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.ResourcesCoefficient, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.PremiumCoefficient, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil is one byte, so readSize is 1 and the caller gets null instead of a command
                // with zero coefficients.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Each local keeps 0.0 for any position the incoming array lacks; a two-element array
            // sets only the buildings and techs coefficients.
            var __BuildingsLevelsCoefficient__ = default(double);
            var __TechsLevelsCoefficient__ = default(double);
            var __ResourcesCoefficient__ = default(double);
            var __PremiumCoefficient__ = default(double);

            // Positions 4 and up are skipped whole with ReadNextBlock, so an array of 5 still
            // decodes its first four values.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __BuildingsLevelsCoefficient__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __TechsLevelsCoefficient__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ResourcesCoefficient__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __PremiumCoefficient__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize was overwritten per element, so it is reset here to the total span read,
            // header included.
            readSize = offset - startOffset;

            // The instance is built only after every element is read, so a read that throws midway
            // leaves no half-filled command.
            var ____result = new global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd();
            ____result.BuildingsLevelsCoefficient = __BuildingsLevelsCoefficient__;
            ____result.TechsLevelsCoefficient = __TechsLevelsCoefficient__;
            ____result.ResourcesCoefficient = __ResourcesCoefficient__;
            ____result.PremiumCoefficient = __PremiumCoefficient__;
            return ____result;
        }
    }
}
