/*
 * Converts a BuildingInfo to a two-element MessagePack array holding Id and then Level, and back.
 * Deserialize reads as many elements as the array header states, fills the slots it recognises and
 * keeps defaults for the rest.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using MessagePack;

    public sealed class BuildingInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.BuildingInfo>
    {
        public BuildingInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the bytes written from offset, or the single nil byte when value is null.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.BuildingInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) 
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Two elements: Id at index 0 and Level at index 1.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.BuildingInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) 
            {
                // Nil occupies one byte, so one byte is consumed and the result is null.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // Example: a one-element array sets only Id, and Level stays 0. A three-element array
            // reads both and skips the third element through ReadNextBlock.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            string id__ = default(string);
            int level__ = default(int);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        level__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // Covers the header plus all elements, including skipped ones, so the caller's offset
            // stays in step.
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Logic.Storable.Planet.BuildingInfo();
            ____result.Id = id__;
            ____result.Level = level__;
            return ____result;

        }
    }


}
