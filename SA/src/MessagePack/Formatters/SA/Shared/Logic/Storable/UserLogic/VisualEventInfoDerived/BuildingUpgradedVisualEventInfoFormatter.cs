/*
 * Converts a BuildingUpgradedVisualEventInfo to and from a three-element MessagePack array: Id at
 * index 0, PlanetId at 1 and EventTarget at 2. Serialize writes them in that order. PlanetId and
 * the EventTarget string are handled by formatters that the resolver supplies. Deserialize reads
 * the elements by position and then assigns them to a new object, and a nil byte stands for a null
 * value in both directions.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived
{
    using MessagePack;

    /// <summary>
    /// Formatter for BuildingUpgradedVisualEventInfo; it holds no fields.
    /// </summary>
    public sealed class BuildingUpgradedVisualEventInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.BuildingUpgradedVisualEventInfo>
    {
        
        public BuildingUpgradedVisualEventInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.BuildingUpgradedVisualEventInfo value, MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The one-byte fixarray header holds the count of 3, which must equal the number of
            // elements written below it.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            // PlanetId is written by the resolver's formatter, so its encoding is whatever that
            // formatter produces, nested at index 1.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            // The string is also written through the resolver, which keeps its encoding consistent
            // with how strings are read back in case 2.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.EventTarget, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.BuildingUpgradedVisualEventInfo Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __EventTarget__ = default(string);
            var __Id__ = default(int);
            // Values are matched by position. A one-element array sets only Id, and PlanetId and
            // EventTarget keep their defaults.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 1:
                        __PlanetId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __EventTarget__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 0:
                        __Id__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    // Indexes above 2 are skipped as whole elements.
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            
            // The object is created after reading, so its parameterless constructor and setters
            // are the only members used.
            var ____result = new global::SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.BuildingUpgradedVisualEventInfo();
            ____result.PlanetId = __PlanetId__;
            ____result.EventTarget = __EventTarget__;
            ____result.Id = __Id__;
            return ____result;
        }
    }
}
