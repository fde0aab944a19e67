// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// PageInfo travels as a two-element MessagePack array with Skip at index 0 and Take at index
    /// 1. No property names are written, so a value is tied to its property only by its position in
    /// the array.
    /// </summary>
    public sealed class PageInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Corporations.PageInfo>
    {
        /// <summary>
        /// There is no null check because PageInfo is a value type, so every call writes the header
        /// and both ints. The return value is the number of bytes written: with Skip 0 and Take 20,
        /// each int fits in one byte after the one-byte header, so the result is 3.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Corporations.PageInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // These writes must stay in the same order as the case numbers in Deserialize. If the
            // two lines were swapped, data already written would come back with Skip and Take
            // exchanged.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Skip, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Take, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Corporations.PageInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil byte cannot become a struct, so nil input throws here instead of producing a
            // default PageInfo.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Skip__ = default(int);
            var __Take__ = default(int);

            // Elements are matched to properties by index alone. If the data has only one element,
            // Take stays 0. Elements past index 1 are skipped whole by ReadNextBlock, so the
            // offset still ends up just after the array.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Skip__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Take__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize is reset from the last element's size to the full span, header included, so
            // the caller can step past the whole value.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.Corporations.PageInfo();
            ____result.Skip = __Skip__;
            ____result.Take = __Take__;
            return ____result;
        }
    }
}
