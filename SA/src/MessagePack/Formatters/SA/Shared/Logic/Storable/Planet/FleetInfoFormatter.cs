/*
 * Converts a FleetInfo to a two-element MessagePack array and back. The array holds Units, a List
 * of UnitInfo, at index 0 and Resources at index 1. Both values are encoded by formatters from the
 * resolver, so this class only fixes their order and count. The AnsibleRingInfo and
 * BunkerBuildingInfo formatters above hold FleetInfo values and hand them to the resolver for
 * their nested encoding.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using MessagePack;

    public sealed class FleetInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.FleetInfo>
    {

        public FleetInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the bytes written, including both nested values.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.FleetInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) 
            {
                // A null fleet becomes one nil byte.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Units is at index 0 and Resources at index 1, matching the case labels in
            // Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Serialize(ref bytes, offset, value.Resources, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.FleetInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) 
            {
                // Nil is one byte, so readSize is 1 and the result is null.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Units starts null, so an empty array gives a fleet with no list rather than an empty
            // one.
            System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo> units__ = null;
            // Resources is given its type default before the loop, so it is assigned even when the
            // array has no second element.
            global::SA.Shared.Logic.Storable.UserLogic.Resources resources__;
            {resources__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);}
            
            for (int i = 0; i < length; i++)
            {
                // Example: a one-element array sets Units and leaves Resources at its default.
                switch (i)
                {
                    case 0:
                        units__ = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        resources__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements from index 2 on are skipped as whole values.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // readSize covers the header and both nested encodings.
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Logic.Storable.Planet.FleetInfo();
            ____result.Units = units__;
            ____result.Resources = resources__;
            return ____result;

        }
    }

}
