/*
 * Converts UserPlanetsModuleInfo to and from a one-element MessagePack array holding its Planet.
 * The byte form of that UserPlanetInfo is left to whatever formatter the resolver returns.
 * Deserialize reads position 0 into Planet and skips any further elements.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic {
    public sealed class UserPlanetsModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfo> {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver) {
            // A null value becomes one nil byte, and Deserialize turns that byte back into null
            // with readSize 1.
            if (value == null) {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Even a single field is wrapped in an array header, so a non-null value is stored as
            // one header byte plus the Planet encoding.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.UserPlanetInfo>(formatterResolver).Serialize(ref bytes, offset, value.Planet, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                readSize = 1;
                return null;
            }

            int startOffset = offset;
            int length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            global::SA.Shared.Logic.Storable.Planet.UserPlanetInfo __Planet__ = default(global::SA.Shared.Logic.Storable.Planet.UserPlanetInfo);

            // If the stored array is empty, the loop never runs and Planet stays null. A stored
            // array of 3 reads Planet and skips the other two elements with ReadNextBlock.
            for (int i = 0; i < length; i++) {
                int key = i;
                switch (key) {
                    case 0:
                        __Planet__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.UserPlanetInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Covers the header and every element, skipped ones included.
            readSize = offset - startOffset;
            var result = new global::SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfo();
            result.Planet = __Planet__;
            return result;
        }
    }
}
