// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// ItemAcquiredVisualEventInfo is written as a four-element array: Id (int) at 0, ItemId
    /// (string) at 1, Count (int) at 2 and ItemType at 3. It is read back by the same positions.
    /// Null is stored as a single nil.
    /// </summary>
    public sealed class ItemAcquiredVisualEventInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.ItemAcquiredVisualEventInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.ItemAcquiredVisualEventInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The four writes below must stay in this order, because Deserialize matches cases 0
            // to 3 to them by position alone.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // Id and ItemId are separate values: the int at position 0 and the string at position
            // 1.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ItemId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Count, formatterResolver);
            // ItemType is encoded by whatever formatter the resolver supplies for that type, and
            // GetFormatterWithVerify throws if the resolver has none.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.ItemParams.ItemType>().Serialize(ref bytes, offset, value.ItemType, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.ItemAcquiredVisualEventInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil short-circuits before any header is read and reports one consumed byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Id__ = default(int);
            var __ItemId__ = default(string);
            var __Count__ = default(int);
            var __ItemType__ = default(global::SA.Shared.Logic.Parameters.GameParameters.ItemParams.ItemType);

            // A three-element array leaves ItemType at its default, and a sixth element would hit
            // the default branch and be skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ItemId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Count__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        // Must use the same resolver formatter as Serialize so the encoded form of
                        // ItemType matches on both sides.
                        __ItemType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.ItemParams.ItemType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown positions are passed over by their full size, so offset stays on
                        // element boundaries.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The result size covers the header and all elements, whether they were read or
            // skipped.
            readSize = offset - startOffset;

            // Fields are assigned only after every element has been consumed.
            var ____result = new global::SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.ItemAcquiredVisualEventInfo();
            ____result.Id = __Id__;
            ____result.ItemId = __ItemId__;
            ____result.Count = __Count__;
            ____result.ItemType = __ItemType__;
            return ____result;
        }
    }
}
