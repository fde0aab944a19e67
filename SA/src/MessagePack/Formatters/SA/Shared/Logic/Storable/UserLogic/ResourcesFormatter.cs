// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Resources is written as a three-element array: Metal at position 0, Polymer at 1 and AM at
    /// 2. Deserialize reads it back by the same positions. Serialize never checks value for null,
    /// and Deserialize throws on nil, so Resources is handled as a value type.
    /// </summary>
    public sealed class ResourcesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.Resources>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.Resources value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // The count 3 fits the one-byte fixarray header, and this writer only covers counts up
            // to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // The order of these three writes is the wire contract. Deserialize maps index 0 to
            // Metal, so reordering them without changing its switch would swap the values.
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.Metal, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.Polymer, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.AM, formatterResolver);
            // Returns only the bytes written by this call. If each double is written as a 9-byte
            // float64, that is 1 header byte plus 27 bytes, giving 28.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.Resources Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker cannot become an instance of a value type, so the method throws instead
            // of returning a default.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            // length is the element count the writer produced, and it may be smaller or larger
            // than 3.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Metal__ = default(double);
            var __Polymer__ = default(double);
            var __AM__ = default(double);

            // The loop index itself is the key. A two-element array leaves AM at 0, and an array
            // of five elements sends indices 3 and 4 to the default branch.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Metal__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Polymer__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __AM__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock returns the full byte size of the unknown element,
                        // including any nested content, so offset stays aligned on the next
                        // element.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize now becomes the total bytes consumed, header included, which the caller
            // needs in order to keep reading after this value.
            readSize = offset - startOffset;

            // Values are collected into locals and only applied once the whole array has been
            // read. An exception partway through therefore leaves no half-filled result.
            var ____result = new global::SA.Shared.Logic.Storable.UserLogic.Resources();
            ____result.Metal = __Metal__;
            ____result.Polymer = __Polymer__;
            ____result.AM = __AM__;
            return ____result;
        }
    }
}
