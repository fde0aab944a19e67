// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes a ForeignTeleportNotice as a two-element MessagePack array, with NewLocation at index
    /// 0 and PreviousLocation at index 1. Serialize and Deserialize must agree on these positions,
    /// so reordering one without the other swaps the two planets.
    /// </summary>
    public sealed class ForeignTeleportNoticeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null notice becomes a single nil byte and no array. Deserialize checks for exactly
            // this and reports one byte read.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count of 2 must equal the number of element writes below. The single-byte
            // fixed header only holds counts up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.NewLocation, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PreviousLocation, formatterResolver);
            // Returns the bytes written (the header plus both PlanetId encodings) so the caller
            // can advance its own offset by that amount.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __NewLocation__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __PreviousLocation__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);

            // The array position is used as the key. Positions 0 and 1 fill the two locals, and
            // any extra position is skipped whole with ReadNextBlock. A shorter array leaves the
            // missing planet at default(PlanetId).
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __NewLocation__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __PreviousLocation__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The total consumed runs from the array header to the end of the last element, so an
            // enclosing formatter can continue right after this notice.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice();
            ____result.NewLocation = __NewLocation__;
            ____result.PreviousLocation = __PreviousLocation__;
            return ____result;
        }
    }
}
