/*
 * Converts a recommended corporation search value, a value type, to a two-element MessagePack
 * array and back, with a region code at position 0 and a 64-bit user power at position 1.
 * Serialize has no null branch and always writes the array. Deserialize therefore throws on a nil
 * marker, reads the elements by index and builds the value afterwards.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations
{
    using System;
    using MessagePack;

    public sealed class RecommendedCorporationSearchInfoFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo>
    {

        public RecommendedCorporationSearchInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // No null check is needed before writing, because a value of this type cannot be null.
            int startOffset = offset;
            // The count of two must match the writes that follow; Deserialize loops over the count
            // stored in the data.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // The region code goes through the resolver's formatter, while UserPower is written
            // directly as a 64-bit integer.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.Regions>().Serialize(ref bytes, offset, value.RegionCode, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.UserPower);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker cannot be turned into a value of this type, so it raises
            // InvalidOperationException instead of returning a default.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { throw new System.InvalidOperationException("typecode is null, struct not supported"); }

            var startOffset = offset;
            // The loop below is driven by this stored count; a one-element array leaves UserPower
            // at zero.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults cover any position the data does not contain.
            var __RegionCode__ = default(global::SA.Shared.Logic.Parameters.GameParameters.Regions);
            var __UserPower__ = default(long);

            for (int i = 0; i < length; i++)
            {
                // Index 0 is the region code and index 1 the user power, the order Serialize
                // writes them.
                switch (i)
                {
                    case 0:
                        __RegionCode__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.Regions>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __UserPower__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    default:
                        // Indexes beyond 1 are skipped whole, so arrays carrying extra elements
                        // still decode.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Reports the bytes consumed from the starting offset, header included.
            readSize = offset - startOffset;

            // The value is created after decoding, then both members are copied in from the
            // locals.
            var ____result = new global::SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo();
            ____result.RegionCode = __RegionCode__;
            ____result.UserPower = __UserPower__;
            return ____result;
        }
    }

}
