/*
 * Converts a ResearchInfo to and from a five-element MessagePack array, writing nil for a null
 * instance and reading nil back as null. Serialize writes TimelineProcess, IsComplete,
 * InfoPlanetId, TechnologyId and TechnologyLevel at indexes 0 to 4, and the nested process, the
 * PlanetId and the string go through resolver formatters. Deserialize reads the same indexes,
 * skips any extra element and leaves missing ones at their defaults before building the object.
 */
using MessagePack;
using MessagePack.Formatters;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class ResearchInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.ResearchInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.ResearchInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            // The nested TimelineProcessInfo is written first, so every later field's position
            // depends on its encoded size.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>().Serialize(ref bytes, offset, value.TimelineProcess, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsComplete);
            // PlanetId is encoded entirely by the resolver's formatter for that type, and
            // GetFormatterWithVerify throws if the resolver has none.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.InfoPlanetId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TechnologyId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.TechnologyLevel);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.ResearchInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length is taken from the payload. A three-element array, for instance, leaves
            // TechnologyId null and TechnologyLevel 0.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            string __TechnologyId__ = default(string);
            int __TechnologyLevel__ = default(int);
            global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId __InfoPlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo __TimelineProcess__ = default(global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo);
            bool __IsComplete__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The nested formatter's readSize spans the whole TimelineProcessInfo, so
                        // the shared offset step lands on IsComplete.
                        __TimelineProcess__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __IsComplete__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 2:
                        __InfoPlanetId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __TechnologyId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __TechnologyLevel__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements past index 4 are skipped without decoding.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Counts from the array header to the end of the last element, including skipped ones.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.ResearchInfo
            {
                TechnologyId = __TechnologyId__,
                TechnologyLevel = __TechnologyLevel__,
                InfoPlanetId = __InfoPlanetId__,
                TimelineProcess = __TimelineProcess__,
                IsComplete = __IsComplete__

            };
        }
    }
}
