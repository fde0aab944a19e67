/*
 * Writes a QuadInfo as a three-element MessagePack array and reads it back: the PlanetInfos array,
 * the NpcInfos array and a 64-bit Timestamp. The two arrays are handled by the resolver's array
 * formatters, which pass each item to the element formatters for PlanetInfoDynamic and NpcInfo, so
 * one QuadInfo can carry many nested objects. Deserialize reads elements by position into locals,
 * skips any beyond index 2, and builds the object after the loop.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic
{
    using MessagePack;


    public sealed class QuadInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo>
    {

        public QuadInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Three elements fit the one-byte fixarray header.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic[]>().Serialize(ref bytes, offset, value.PlanetInfos, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo[]>().Serialize(ref bytes, offset, value.NpcInfos, formatterResolver);
            // Timestamp is a plain long, written with WriteInt64 and read with ReadInt64 at index
            // 2, unlike the DateTime stamps inside the nested items.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.Timestamp);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // readSize first holds the header length and is then reused for each element's size.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __PlanetInfos__ = default(global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic[]);
            var __NpcInfos__ = default(global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo[]);
            // If the array has only two elements, Timestamp stays 0; with only one, NpcInfos also
            // stays null.
            var __Timestamp__ = default(long);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __PlanetInfos__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __NpcInfos__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Timestamp__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    default:
                        // ReadNextBlock measures a whole element, including nested arrays, so
                        // skipping index 3 or later keeps the offset aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total bytes from the header through the last element.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo();
            ____result.PlanetInfos = __PlanetInfos__;
            ____result.NpcInfos = __NpcInfos__;
            ____result.Timestamp = __Timestamp__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
