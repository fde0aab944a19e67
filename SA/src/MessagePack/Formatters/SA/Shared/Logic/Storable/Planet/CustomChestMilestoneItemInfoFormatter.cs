// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Encodes CustomChestMilestoneItemInfo as a ten-element array by position. The order Id,
    /// Count, ReceiveDate, TypeId, Items, Rank, League, IsCorporate, EventName, Milestone must be
    /// identical here and in the Deserialize switch, or values land in the wrong properties.
    /// </summary>
    public sealed class CustomChestMilestoneItemInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null item is written as one nil marker instead of an array, and Deserialize turns
            // that marker back into null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Ten values fit under the fifteen-element limit of a fixed array header. A count
            // above fifteen does not fit this header form.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 10);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Count, formatterResolver);
            // ReceiveDate is nullable, so it goes through the DateTime? formatter, and Deserialize
            // reads index 2 with the same formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref bytes, offset, value.ReceiveDate, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TypeId, formatterResolver);
            // Items is handed to whatever formatter the resolver returns for ItemInfo[]. Its bytes
            // count toward the returned total like any other field.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Serialize(ref bytes, offset, value.Items, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Rank, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.League, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.IsCorporate, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.EventName, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Milestone, formatterResolver);
            // The result is the whole array's length. For example, a one-byte header plus ten
            // fields taking n bytes returns 1 + n.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // At this point readSize holds only the header's byte size; it is overwritten after
            // every element.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Each local starts at its type's default, so fields missing from a shorter array come
            // out as null, 0 or false.
            var __Id__ = default(string);
            var __Count__ = default(int);
            var __ReceiveDate__ = default(global::System.DateTime?);
            var __TypeId__ = default(string);
            var __Items__ = default(global::SA.Shared.Logic.Storable.Planet.ItemInfo[]);
            var __Rank__ = default(int);
            var __League__ = default(string);
            var __IsCorporate__ = default(bool);
            var __EventName__ = default(string);
            var __Milestone__ = default(int);

            // Reads as many elements as the data holds. Data with only eight elements leaves
            // EventName null and Milestone 0, while elements at index 10 and above fall to the
            // default case.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Count__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ReceiveDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __TypeId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Items__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        // Rank, Count and Milestone all use the int formatter, so only their
                        // position tells them apart on read.
                        __Rank__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __League__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __IsCorporate__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __EventName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __Milestone__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown elements are skipped whole, nested arrays and maps included, so
                        // offset lands on the next element.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // This is the total number of bytes consumed from the original offset, covering the
            // header and every element read or skipped.
            readSize = offset - startOffset;

            // The parameterless constructor runs only after decoding. Every property is then
            // assigned, so any default the constructor set is replaced by the local default when a
            // field is absent.
            var ____result = new global::SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo();
            ____result.Id = __Id__;
            ____result.Count = __Count__;
            ____result.ReceiveDate = __ReceiveDate__;
            ____result.TypeId = __TypeId__;
            ____result.Items = __Items__;
            ____result.Rank = __Rank__;
            ____result.League = __League__;
            ____result.IsCorporate = __IsCorporate__;
            ____result.EventName = __EventName__;
            ____result.Milestone = __Milestone__;
            return ____result;
        }
    }
}
