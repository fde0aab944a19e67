/*
 * Turns a LoadQuadsInfo into a one-element MessagePack array and back. The single element is the
 * QuadInfos array, which the resolver's QuadInfo[] formatter writes and reads. Serialize writes a
 * nil byte for a null object and otherwise the header followed by that array. Deserialize reads by
 * element position, so index 0 fills QuadInfos and any extra elements are skipped. Both methods
 * return or report how many bytes they covered, so a calling formatter can move its own offset
 * past this object.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic
{
    using MessagePack;


    public sealed class LoadQuadsInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsInfo>
    {

        public LoadQuadsInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The one-byte fixarray header is valid here because the count is 1, well under the 15
            // that form allows.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo[]>().Serialize(ref bytes, offset, value.QuadInfos, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker takes exactly one byte, so that is all the caller must step over.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __QuadInfos__ = default(global::SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo[]);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __QuadInfos__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 0 are stepped over whole; for example, a
                        // three-element array reads QuadInfos from slot 0 and skips slots 1 and 2.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total bytes consumed, header and all elements, so a parent formatter can continue
            // right after this object.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsInfo();
            ____result.QuadInfos = __QuadInfos__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
