// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts PlanetStateInfo to and from a two-element array: Resources at position 0 and
    /// LastDefeatedTimeStamp at position 1. UserPlanetInfo holds this type as its element at
    /// position 1.
    /// </summary>
    public sealed class PlanetStateInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.PlanetStateInfo>
    {
        /// <summary>
        /// Returns the number of bytes written at offset. A null value writes only the nil byte and
        /// returns 1.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.PlanetStateInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count of 2 must equal the number of values written after it. Otherwise a
            // reader would take the next sibling value as part of this object.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // Resources comes from the UserLogic namespace and is encoded by whatever formatter
            // the resolver holds for that type. GetFormatterWithVerify throws if the resolver has
            // none.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Serialize(ref bytes, offset, value.Resources, formatterResolver);
            // The timestamp is a non-nullable DateTime, so it is always written as a value and is
            // never nil.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.LastDefeatedTimeStamp, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one PlanetStateInfo at offset and reports the bytes consumed through readSize.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Planet.PlanetStateInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Resources__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);
            // If the array has only one element, LastDefeatedTimeStamp stays at default(DateTime),
            // because a DateTime cannot be null.
            var __LastDefeatedTimeStamp__ = default(global::System.DateTime);

            // The loop runs for the count stored in the header, not for the number of fields this
            // type knows. For example, a three-element array reads two fields and skips the third.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Resources__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __LastDefeatedTimeStamp__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock measures an unknown element so that offset still lands on
                        // the next value.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The header plus both elements is the total that a caller reading an enclosing array
            // adds to its own offset.
            readSize = offset - startOffset;

            // The properties are set after the whole array has been consumed.
            var ____result = new global::SA.Shared.Logic.Storable.Planet.PlanetStateInfo();
            ____result.Resources = __Resources__;
            ____result.LastDefeatedTimeStamp = __LastDefeatedTimeStamp__;
            return ____result;
        }
    }
}
