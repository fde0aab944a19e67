/*
 * Writes a RadarInfo as a one-element MessagePack array and reads it back. The element is
 * RangeByLevel, an array of IntKvp items that the resolver's IntKvp[] formatter writes and reads.
 * Serialize writes a nil byte for a null object and otherwise a fixarray header followed by that
 * array. Deserialize mirrors this by position and skips any extra elements.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic
{
    using MessagePack;


    public sealed class RadarInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.GalaxyLogic.RadarInfo>
    {

        public RadarInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.GalaxyLogic.RadarInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // A count of 1 fits the single-byte fixarray header.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.IntKvp[]>().Serialize(ref bytes, offset, value.RangeByLevel, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.GalaxyLogic.RadarInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so readSize is 1 and no RadarInfo is created.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Stays null when the received array is empty, since the loop then runs no cases.
            var __RangeByLevel__ = default(global::SA.Shared.Logic.Transferable.GalaxyLogic.IntKvp[]);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __RangeByLevel__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.IntKvp[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Extra elements beyond index 0 are skipped, so the reported size still
                        // covers the whole array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Header length plus every element that was read or skipped.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.GalaxyLogic.RadarInfo();
            ____result.RangeByLevel = __RangeByLevel__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
