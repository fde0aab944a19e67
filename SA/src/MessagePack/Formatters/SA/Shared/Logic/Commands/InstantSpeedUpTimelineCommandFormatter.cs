// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Encodes InstantSpeedUpTimelineCommand as a two-element array: TimelineId sits at position 0
    /// and BoostableType at position 1. Deserialize maps each position back to the same member.
    /// </summary>
    public sealed class InstantSpeedUpTimelineCommandFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of 2 fits the one-byte fixarray header form, which holds counts from 0 to
            // 15, and it must match the two values written next.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.TimelineId, formatterResolver);
            // BoostableType is encoded by whatever formatter the resolver returns for that enum
            // type, so reading it back needs the same resolver setup.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.BoostableEntityType>().Serialize(ref bytes, offset, value.BoostableType, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // These defaults stay in place when the data holds fewer elements. A one-element array
            // [7] gives TimelineId 7 and leaves BoostableType at its default value.
            var __TimelineId__ = default(int);
            var __BoostableType__ = default(global::SA.Shared.Logic.Modules.UserLogic.BoostableEntityType);

            // Trace for [5, 2, 9]: i=0 reads 5 into TimelineId, i=1 reads 2 into BoostableType,
            // and i=2 is skipped by ReadNextBlock.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __TimelineId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __BoostableType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.BoostableEntityType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch sets readSize to the size of the value it handled, so this step
                // alone keeps offset aligned with the next element.
                offset += readSize;
            }

            // The result covers everything from the array header to the last element, including
            // skipped ones.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand();
            ____result.TimelineId = __TimelineId__;
            ____result.BoostableType = __BoostableType__;
            return ____result;
        }
    }
}
