/*
 * Writes a ZoomCmdInfo as a three-element MessagePack array and reads it back: a PlanetId called
 * LeftTop, followed by Width and Height as unsigned 16-bit values. Serialize writes them in that
 * order and Deserialize maps positions 0, 1 and 2 back to the same properties, so the order in the
 * two methods must stay in step. Missing trailing elements leave defaults, and extra ones are
 * skipped.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic
{
    using MessagePack;


    public sealed class ZoomCmdInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.GalaxyLogic.ZoomCmdInfo>
    {

        public ZoomCmdInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.GalaxyLogic.ZoomCmdInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Three elements fit the one-byte fixarray header.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // LeftTop goes through the resolver's PlanetId formatter, the same one used for the
            // PlanetId properties in the other formatters here.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.LeftTop, formatterResolver);
            // Width and Height are ushort, so each is limited to 0 through 65535 and is read back
            // with ReadUInt16.
            offset += global::MessagePack.MessagePackBinary.WriteUInt16(ref bytes, offset, value.Width);
            offset += global::MessagePack.MessagePackBinary.WriteUInt16(ref bytes, offset, value.Height);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.GalaxyLogic.ZoomCmdInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // readSize holds the header's byte length here and each element's length inside the
            // loop.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __LeftTop__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Width__ = default(ushort);
            // An array holding only LeftTop and Width leaves Height at 0.
            var __Height__ = default(ushort);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __LeftTop__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Width__ = global::MessagePack.MessagePackBinary.ReadUInt16(bytes, offset, out readSize);
                        break;
                    case 2:
                        __Height__ = global::MessagePack.MessagePackBinary.ReadUInt16(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements after index 2 are skipped whole, so offset stays on element
                        // boundaries.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total bytes consumed, so the caller can continue after this object.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.GalaxyLogic.ZoomCmdInfo();
            ____result.LeftTop = __LeftTop__;
            ____result.Width = __Width__;
            ____result.Height = __Height__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
