/*
 * Converts a LoadQuadsCmdInfo to and from a MessagePack array whose element positions stand for
 * its fields. Serialize writes the header, passes both arrays to formatters taken from the
 * resolver and writes the flag itself, then returns the number of bytes written. Deserialize reads
 * the element count from the stream and fills locals by index. It then builds the object. The two
 * methods share no state and depend only on the same index order: 0 for addresses, 1 for
 * timestamps and 2 for the flag.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic
{
    using MessagePack;


    /// <summary>
    /// Written as a 3-element array of NodesAddresses as byte[][], Timestamps as long[], and the
    /// LimitLoadedEntities flag.
    /// </summary>
    public sealed class LoadQuadsCmdInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsCmdInfo>
    {

        public LoadQuadsCmdInfoFormatter()
        {
        }

        /// <summary>
        /// The two arrays are written independently, so nothing here checks that they have equal
        /// lengths.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsCmdInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null value becomes one nil byte, which Deserialize turns back into null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // A header count of 3 fits the single-byte fixarray form.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // The order of these writes fixes the indices that the switch in Deserialize expects,
            // so reordering them changes the wire format.
            offset += formatterResolver.GetFormatterWithVerify<byte[][]>().Serialize(ref bytes, offset, value.NodesAddresses, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long[]>().Serialize(ref bytes, offset, value.Timestamps, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.LimitLoadedEntities);
            // Example: with both arrays null and the flag true, the output is a 1-byte header, two
            // 1-byte nils and a 1-byte boolean, so the method returns 4.
            return offset - startOffset;
        }

        /// <summary>
        /// Missing elements leave the arrays null and the flag false.
        /// </summary>
        public global::SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsCmdInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil has to be checked before ReadArrayHeader, because a nil byte is not an array
            // header.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The count comes from the stream rather than being assumed to be 3, so a shorter
            // array still parses.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __NodesAddresses__ = default(byte[][]);
            var __Timestamps__ = default(long[]);
            var __LimitLoadedEntities__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __NodesAddresses__ = formatterResolver.GetFormatterWithVerify<byte[][]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Timestamps__ = formatterResolver.GetFormatterWithVerify<long[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __LimitLoadedEntities__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    // Elements past index 2 are skipped so that parsing stays aligned.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each case sets readSize to the size of the element it consumed before the offset
                // moves past it.
                offset += readSize;
            }

            // Reports the full object size to the caller.
            readSize = offset - startOffset;

            // The object is built only after every element is read, so a failed read never leaves
            // it half filled.
            var ____result = new global::SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsCmdInfo();
            ____result.NodesAddresses = __NodesAddresses__;
            ____result.Timestamps = __Timestamps__;
            ____result.LimitLoadedEntities = __LimitLoadedEntities__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
