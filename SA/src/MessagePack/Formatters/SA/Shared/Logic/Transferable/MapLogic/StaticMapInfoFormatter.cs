// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes and reads StaticMapInfo as a two-element MessagePack array: GalaxyCenter at index 0,
    /// GalaxyRadius at index 1.
    /// </summary>
    public sealed class StaticMapInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.MapLogic.StaticMapInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.MapLogic.StaticMapInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Only the outer object may be null; GalaxyCenter is a value type and is always
            // written.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Declares two elements to match the two writes below; changing either side alone
            // breaks reading.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // GalaxyCenter is a non-nullable SharedVec2, so it is nested as its own two-element
            // array inside this one.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2>().Serialize(ref bytes, offset, value.GalaxyCenter, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<float>().Serialize(ref bytes, offset, value.GalaxyRadius, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.MapLogic.StaticMapInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker occupies one byte, so that is the size reported with the null
                // result.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults stand in for any element the input omits. An empty array gives a center of
            // (0, 0) and a radius of 0.
            var __GalaxyCenter__ = default(global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2);
            var __GalaxyRadius__ = default(float);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        // If the input holds nil at this position, SharedVec2Formatter throws
                        // rather than returning a default, and the exception passes out of this
                        // method.
                        __GalaxyCenter__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __GalaxyRadius__ = formatterResolver.GetFormatterWithVerify<float>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any element past index 1 is skipped as one complete value.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The caller advances by this total, which covers the header and every element read or
            // skipped.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.MapLogic.StaticMapInfo();
            ____result.GalaxyCenter = __GalaxyCenter__;
            ____result.GalaxyRadius = __GalaxyRadius__;
            return ____result;
        }
    }
}
