// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    public sealed class ConstructionSlotInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count written here must equal the number of values written below, because a
            // reader relies on the header to know how many values follow. A fixed array header
            // holds counts only up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.IsBonus, formatterResolver);
            // Index 1 goes to whatever formatter the resolver returns for ConstructionInfo, and
            // GetFormatterWithVerify throws if the resolver has none.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.ConstructionInfo>().Serialize(ref bytes, offset, value.ActionEntity, formatterResolver);
            // The return value is the length of the whole array, header included, measured from
            // startOffset, so the caller can advance its own offset by it.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker is a single byte, so readSize is 1 and no array header is read.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __IsBonus__ = default(bool);
            var __ActionEntity__ = default(global::SA.Shared.Logic.Storable.UserLogic.ConstructionInfo);

            // The loop runs over the element count actually in the data, not a fixed 2. With a
            // length of 1 only IsBonus is read and ActionEntity stays null; with a length of 3 the
            // third element is skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __IsBonus__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ActionEntity__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.ConstructionInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock returns the size of one complete value, so unknown
                        // trailing elements are passed over without being decoded and offset stays
                        // in step.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize is reused for each element above and set here to the total consumed, which
            // the caller uses to move past this object.
            readSize = offset - startOffset;

            // The object is built only after every element has been read. Both properties are
            // always assigned, so an absent field ends as its default even if the constructor set
            // something else.
            var ____result = new global::SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo();
            ____result.IsBonus = __IsBonus__;
            ____result.ActionEntity = __ActionEntity__;
            return ____result;
        }
    }
}
