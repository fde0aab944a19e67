// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Encodes CustomShipPackIteminfo as a six-element array by position. Index 4 holds the string
    /// ShipId and index 5 the uint Quantity, and Deserialize uses the same indexes.
    /// </summary>
    public sealed class CustomShipPackIteminfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo>
    {
        /// <summary>
        /// Writes nil for null and the array otherwise, returning the bytes written from offset.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Six is the number of Serialize calls that follow; the two must change together.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Count, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref bytes, offset, value.ReceiveDate, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TypeId, formatterResolver);
            // ShipId sits between TypeId and Quantity. Inserting a field before it would shift
            // Quantity to index 6 and break reading of data already written.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ShipId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<uint>().Serialize(ref bytes, offset, value.Quantity, formatterResolver);
            // The difference from startOffset is the full encoded length of this item.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker yields null and consumes one byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // Elements are read according to this count, not a fixed six.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Any element the data lacks keeps the default set here.
            var __Id__ = default(string);
            var __Count__ = default(int);
            var __ReceiveDate__ = default(global::System.DateTime?);
            var __TypeId__ = default(string);
            var __ShipId__ = default(string);
            var __Quantity__ = default(uint);

            // Example: length 4 reads Id through TypeId and leaves ShipId null and Quantity 0;
            // length 8 skips indexes 6 and 7.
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
                        __ShipId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        // Quantity is read with the uint formatter that Serialize used at index 5.
                        __Quantity__ = formatterResolver.GetFormatterWithVerify<uint>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skipped elements still advance offset, so later reads and the final
                        // readSize stay correct.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Overwrites the last element's readSize with the total span from startOffset.
            readSize = offset - startOffset;

            // The instance is created after decoding, and every property is assigned, including
            // those absent from the data.
            var ____result = new global::SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo();
            ____result.Id = __Id__;
            ____result.Count = __Count__;
            ____result.ReceiveDate = __ReceiveDate__;
            ____result.TypeId = __TypeId__;
            ____result.ShipId = __ShipId__;
            ____result.Quantity = __Quantity__;
            return ____result;
        }
    }
}
