// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts ChangeFleetPresetSlotCmd to and from a two-element MessagePack array in which each
    /// element's position is its key: SlotId is at 0 and Units is at 1. Serialize and Deserialize
    /// must keep the same order. Moving either member changes the wire layout of every payload
    /// already written.
    /// </summary>
    public sealed class ChangeFleetPresetSlotCmdFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null command becomes a single nil marker. The returned byte count tells the
                // caller how far to advance its own offset.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The one-byte fixarray header can hold at most 15 elements, so the count 2 here must
            // equal the number of member writes that follow.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // bytes is passed by ref so each writer can hand back a larger array, and each write
            // adds its own size to offset.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.SlotId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo[]>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            // Each write has already moved offset forward, so this difference is the total
            // written. For SlotId 3, the header and the small positive integer take one byte each,
            // giving 2 bytes before Units is appended.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker is one byte long, so the caller skips just that byte and receives a
                // null command.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // ReadArrayHeader returns the element count and sets readSize to the size of the
            // header, which is added next so reading starts at the first element.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // The locals start at their defaults. An array with only one element therefore yields
            // SlotId from the payload and a null Units instead of failing.
            var __SlotId__ = default(int);
            var __Units__ = default(global::SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo[]);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __SlotId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Units__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any position past 1 is skipped as one whole value. A payload with extra
                        // trailing elements still decodes, and offset stays lined up.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize reports everything consumed, from the header through the last element, so
            // an enclosing formatter can continue right after this command.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd();
            ____result.SlotId = __SlotId__;
            ____result.Units = __Units__;
            return ____result;
        }
    }
}
