/*
 * Converts an AnsibleRingInfo to and from a one-element MessagePack array that holds its
 * ReinforceFleet array. The encoding of that array is left to the formatter the resolver returns
 * for FleetInfo[]. Serialize writes at the caller's offset and returns the number of bytes it
 * added. Deserialize reports the bytes it consumed through readSize, so an enclosing formatter can
 * continue at the next value in the same buffer.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using MessagePack;

    public sealed class AnsibleRingInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.AnsibleRingInfo>
    {

        public AnsibleRingInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the bytes written from offset. bytes is passed by ref because the writers may
        /// swap in a larger buffer.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.AnsibleRingInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) 
            {
                // A null object is written as a single nil byte instead of an array, and
                // Deserialize turns that byte back into null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The element count of 1 must equal the number of values written after it, because a
            // reader uses it to know how many items follow.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.FleetInfo[]>().Serialize(ref bytes, offset, value.ReinforceFleet, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.AnsibleRingInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) 
            {
                // Nil is one byte in MessagePack, so that is all that was consumed.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            global::SA.Shared.Logic.Storable.Planet.FleetInfo[] reinforceFleet__ = null;
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // Index 0 is the only known slot. An empty array skips the loop and leaves
                        // ReinforceFleet null.
                        reinforceFleet__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.FleetInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any extra elements in a longer array are stepped over as whole values,
                        // so the offset stays aligned with the next item.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Logic.Storable.Planet.AnsibleRingInfo();
            ____result.ReinforceFleet = reinforceFleet__;
            return ____result;

        }
    }

}
