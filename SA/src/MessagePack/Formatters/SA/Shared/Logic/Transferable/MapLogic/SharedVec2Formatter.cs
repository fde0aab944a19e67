// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes and reads SharedVec2 as a two-element MessagePack array with X at index 0 and Y at
    /// index 1. The field is known only by its position, so both methods must use the same order.
    /// </summary>
    public sealed class SharedVec2Formatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2 value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // The header declares exactly two elements, so both float writes must follow it. For X
            // = 1.5 and Y = 2, each float takes 5 bytes in MessagePack's float32 form, so the
            // method returns 1 + 5 + 5 = 11.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<float>().Serialize(ref bytes, offset, value.X, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<float>().Serialize(ref bytes, offset, value.Y, formatterResolver);
            // Returns the byte count written, not the new offset, so the caller adds it to its own
            // offset.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2 Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // SharedVec2 is a value type, so nil has no result to map to, and the method throws
            // instead of returning a default.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __X__ = default(float);
            var __Y__ = default(float);

            // The array length read from the input drives the loop, not the two fields the type
            // has. A one-element array leaves Y at 0, and any elements past index 1 are skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __X__ = formatterResolver.GetFormatterWithVerify<float>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Y__ = formatterResolver.GetFormatterWithVerify<float>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips one whole value of any shape, so extra elements do not shift the
                        // offset of what follows.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Replaces the last element's size with the whole span consumed (header plus every
            // element read or skipped), so the caller can advance past this value.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.MapLogic.SharedVec2();
            ____result.X = __X__;
            ____result.Y = __Y__;
            return ____result;
        }
    }
}
