// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes and reads StaticMapStatus as a four-element MessagePack array: SettingsUpdate,
    /// GalaxyCenter, GalaxyRadius, Hash. It nests the formatters for StaticMapSettings and
    /// SharedVec2.
    /// </summary>
    public sealed class StaticMapStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.MapLogic.StaticMapStatus>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.MapLogic.StaticMapStatus value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null status becomes a single nil byte instead of an array.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Four elements are declared, and the four writes below must all follow in this order.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // SettingsUpdate is nested through StaticMapSettingsFormatter. A null value there is
            // written as nil and read back as null.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.MapLogic.StaticMapSettings>().Serialize(ref bytes, offset, value.SettingsUpdate, formatterResolver);
            // GalaxyCenter is a non-nullable SharedVec2 and so is always present as a nested
            // two-element array.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2>().Serialize(ref bytes, offset, value.GalaxyCenter, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<float>().Serialize(ref bytes, offset, value.GalaxyRadius, formatterResolver);
            // Hash is the last element, written as a plain int after the nested structures.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Hash, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.MapLogic.StaticMapStatus Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // One byte is reported because nil is a single-byte marker.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Locals default to null, (0, 0), 0 and 0 for elements the input omits; a two-element
            // array leaves GalaxyRadius and Hash at 0.
            var __SettingsUpdate__ = default(global::SA.Shared.Logic.Transferable.MapLogic.StaticMapSettings);
            var __GalaxyCenter__ = default(global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2);
            var __GalaxyRadius__ = default(float);
            var __Hash__ = default(int);

            // The loop runs over the input's element count, so a shorter or longer array is read
            // without failure.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        // The nested formatter sets readSize to the whole nested array's length,
                        // so the shared offset jumps past all of its eight fields at once.
                        __SettingsUpdate__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.MapLogic.StaticMapSettings>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // Nil at index 1 makes SharedVec2Formatter throw, and the exception passes
                        // out of this method.
                        __GalaxyCenter__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __GalaxyRadius__ = formatterResolver.GetFormatterWithVerify<float>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Hash__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any element beyond index 3 is skipped as one complete value, nested
                        // arrays included.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Reports the span from this value's header through its last element, nested data
            // included.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.MapLogic.StaticMapStatus();
            ____result.SettingsUpdate = __SettingsUpdate__;
            ____result.GalaxyCenter = __GalaxyCenter__;
            ____result.GalaxyRadius = __GalaxyRadius__;
            ____result.Hash = __Hash__;
            return ____result;
        }
    }
}
