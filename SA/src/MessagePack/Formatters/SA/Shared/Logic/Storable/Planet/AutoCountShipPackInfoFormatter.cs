/*
 * Maps an AutoCountShipPackInfo onto a seven-element MessagePack array by position: Id 0, Count 1,
 * ReceiveDate 2, TypeId 3, CreditWorth 4, Multiplicity 5, ShipId 6. Slots 0 to 5 use the same
 * layout as AutoShipPackInfoFormatter, which ends there; slot 6 adds ShipId. Serialize and
 * Deserialize share no state and agree only through these indices, so a change on one side must be
 * mirrored in the other side's case labels.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    
    using System;
    using MessagePack;

    public sealed class AutoCountShipPackInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo>
    {

        public AutoCountShipPackInfoFormatter()
        {
        }

        /// <summary>
        /// Writes at offset and returns how many bytes were added, so the caller can advance its
        /// own offset. bytes is passed by ref so a grown buffer reaches the caller.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) 
            {
                // Null is encoded as one nil byte, with no array.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The count of seven must match the seven writes that follow.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Count);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<System.DateTime>>().Serialize(ref bytes, offset, value.ReceiveDate, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TypeId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.CreditWorth);
            // Multiplicity is written unsigned at slot 5 and read back with ReadUInt32.
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.Multiplicity);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ShipId, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) 
            {
                // Nil stands for a null object, and only its one byte is consumed.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The loop runs for the length read here, so trailing fields missing from a shorter
            // array keep their defaults. For example, a six-element array leaves ShipId null.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            uint creditWorth__ = default(uint);
            uint multiplicity__ = default(uint);
            string shipId__ = default(string);
            string typeId__ = default(string);
            string id__ = default(string);
            int count__ = default(int);
            System.Nullable<global::System.DateTime> receiveDate__ = default(global::System.Nullable<System.DateTime>);
            
            for (int i = 0; i < length; i++)
            {
                // Only the index decides which property a value fills; the order of the cases has
                // no effect.
                switch (i)
                {
                    case 4:
                        creditWorth__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        multiplicity__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        shipId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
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
                        // Elements past index 6 are skipped whole, so the offset stays on value
                        // boundaries.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // readSize covers the header and every element, including skipped ones.
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo();
            ____result.CreditWorth = creditWorth__;
            ____result.Multiplicity = multiplicity__;
            ____result.ShipId = shipId__;
            ____result.TypeId = typeId__;
            ____result.Id = id__;
            ____result.Count = count__;
            ____result.ReceiveDate = receiveDate__;
            return ____result;

        }
    }

}
