// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes and reads StaticMapSettings as an eight-element MessagePack array. The order is Id,
    /// QuadTreeDepth, XMapDimension, YMapDimension, XChunkDimension, YChunkDimension, XBasis,
    /// YBasis.
    /// </summary>
    public sealed class StaticMapSettingsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.MapLogic.StaticMapSettings>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.MapLogic.StaticMapSettings value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null settings object becomes a single nil byte. StaticMapStatus nests this
            // formatter, so its SettingsUpdate can be null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Eight elements are declared, matching the eight writes below. The index of each
            // write is the case number that reads it back.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // Id is written through the resolver's string formatter at index 0, before the numeric
            // fields.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // The five ushort fields take indices 1 to 5. MessagePack picks the smallest integer
            // form, so small values such as a depth of 3 take a single byte.
            offset += formatterResolver.GetFormatterWithVerify<ushort>().Serialize(ref bytes, offset, value.QuadTreeDepth, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<ushort>().Serialize(ref bytes, offset, value.XMapDimension, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<ushort>().Serialize(ref bytes, offset, value.YMapDimension, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<ushort>().Serialize(ref bytes, offset, value.XChunkDimension, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<ushort>().Serialize(ref bytes, offset, value.YChunkDimension, formatterResolver);
            // XBasis and YBasis are signed shorts, so negative values are kept. The reading
            // branches use short as well, so both sides agree on the range of -32768 to 32767.
            offset += formatterResolver.GetFormatterWithVerify<short>().Serialize(ref bytes, offset, value.XBasis, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<short>().Serialize(ref bytes, offset, value.YBasis, formatterResolver);
            // Returns the total bytes written for the header and all eight fields.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.MapLogic.StaticMapSettings Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil takes one byte, so that is the consumed size reported with a null result.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count read here, not the constant 8, bounds the loop below.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Each local holds its type's default until its index is read. A six-element array
            // therefore leaves XBasis and YBasis at 0, and Id stays null if the array is empty.
            var __Id__ = default(string);
            var __QuadTreeDepth__ = default(ushort);
            var __XMapDimension__ = default(ushort);
            var __YMapDimension__ = default(ushort);
            var __XChunkDimension__ = default(ushort);
            var __YChunkDimension__ = default(ushort);
            var __XBasis__ = default(short);
            var __YBasis__ = default(short);

            // Elements are matched by position. The element at index i is always read as the type
            // assigned to case i, so writer and reader must agree on that order.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        // Reading index 0 as a string means a non-string value at that position
                        // makes the string formatter fail, not this switch.
                        __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __QuadTreeDepth__ = formatterResolver.GetFormatterWithVerify<ushort>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __XMapDimension__ = formatterResolver.GetFormatterWithVerify<ushort>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __YMapDimension__ = formatterResolver.GetFormatterWithVerify<ushort>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __XChunkDimension__ = formatterResolver.GetFormatterWithVerify<ushort>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __YChunkDimension__ = formatterResolver.GetFormatterWithVerify<ushort>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __XBasis__ = formatterResolver.GetFormatterWithVerify<short>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        // Index 7 is the last known field; anything after it falls to the default
                        // branch.
                        __YBasis__ = formatterResolver.GetFormatterWithVerify<short>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown trailing elements are skipped whole and their values dropped.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Overwrites the per-element readSize with the full span consumed, which the caller
            // uses to find the next value.
            readSize = offset - startOffset;

            // All eight properties are assigned from the locals in one place, after the loop has
            // finished reading.
            var ____result = new global::SA.Shared.Logic.Transferable.MapLogic.StaticMapSettings();
            ____result.Id = __Id__;
            ____result.QuadTreeDepth = __QuadTreeDepth__;
            ____result.XMapDimension = __XMapDimension__;
            ____result.YMapDimension = __YMapDimension__;
            ____result.XChunkDimension = __XChunkDimension__;
            ____result.YChunkDimension = __YChunkDimension__;
            ____result.XBasis = __XBasis__;
            ____result.YBasis = __YBasis__;
            return ____result;
        }
    }
}
