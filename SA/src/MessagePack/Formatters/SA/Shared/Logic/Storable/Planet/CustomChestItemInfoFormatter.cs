/*
 * Converts a CustomChestItemInfo to an eight-element MessagePack array and back. Indices 0 to 3
 * hold Id, Count, ReceiveDate and TypeId in the same slots as the pack formatters in this
 * namespace. These are followed by Items, Rank, League and IsCorporate at 4 to 7. Items is an
 * ItemInfo array whose elements are encoded by the formatter the resolver returns. Serialize and
 * Deserialize agree only through these positions.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    
    using System;
    using MessagePack;

    public sealed class CustomChestItemInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.CustomChestItemInfo>
    {

        public CustomChestItemInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the byte count written from offset. bytes is passed by ref because writers may
        /// enlarge the buffer.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.CustomChestItemInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) 
            {
                // A null chest is one nil byte.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The fixed-array header form holds at most 15 elements in MessagePack. This count of
            // 8 must equal the writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Count);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<System.DateTime>>().Serialize(ref bytes, offset, value.ReceiveDate, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TypeId, formatterResolver);
            // Items at index 4 is written through the resolver's ItemInfo[] formatter, which
            // decides each element's layout.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Serialize(ref bytes, offset, value.Items, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Rank);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.League, formatterResolver);
            // IsCorporate takes the last slot, index 7.
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsCorporate);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.CustomChestItemInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) 
            {
                // Nil is one byte, so the result is null.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The number of elements comes from the data, so arrays that are shorter or longer
            // than eight are accepted.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Items and League start null and Rank at 0, so an array of four elements yields a
            // chest with Items null.
            global::SA.Shared.Logic.Storable.Planet.ItemInfo[] items__ = default(global::SA.Shared.Logic.Storable.Planet.ItemInfo[]);
            int rank__ = default(int);
            string league__ = default(string);
            bool isCorporate__ = default(bool);
            string typeId__ = default(string);
            string id__ = default(string);
            int count__ = default(int);
            System.Nullable<global::System.DateTime> receiveDate__ = default(global::System.Nullable<System.DateTime>);
            
            for (int i = 0; i < length; i++)
            {
                // The index alone picks the property. An eight-element array fills every property,
                // and a ninth element would fall to the default branch.
                switch (i)
                {
                    case 4:
                        items__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.ItemInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        rank__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        league__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        isCorporate__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 3:
                        typeId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 0:
                        id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        count__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        receiveDate__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<System.DateTime>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 7 are skipped whole, so the offset stays aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // Reports the total consumed, header included.
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Logic.Storable.Planet.CustomChestItemInfo();
            ____result.Items = items__;
            ____result.Rank = rank__;
            ____result.League = league__;
            ____result.IsCorporate = isCorporate__;
            ____result.TypeId = typeId__;
            ____result.Id = id__;
            ____result.Count = count__;
            ____result.ReceiveDate = receiveDate__;
            return ____result;

        }
    }

}
